/*
 * Builds the reports and update panes of server and profile nodes in the snap-in. For each pane it
 * creates the view models and registers load and save delegates through SetUpPane. It also stores
 * in the node's Tag the same object array the load delegate fills through the node's BatchLoader.
 * Profile nodes also get a licence view model, fed by a background job that queries member servers
 * until one returns a status. A nested configuration manager builds two subsets for a single
 * profile and forwards every other load and every save.
 */
using System;
using System.Globalization;
using System.Linq;

using Common.Dashboard;
using Common.Logging;
using Common.Statistics;

using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;

using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Common.Updater;
using Enterprise.Configuration;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Enterprise.Ui.Mmc.Presentation.MmcActions;
using Enterprise.Ui.Mmc.Presentation.Presenters;
using Enterprise.Ui.Mmc.Presentation.TaskManaging;

using Ui.Mmc.Implementation.Controls.Backup.Services;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Ui.Mmc.Implementation.Nodes.Reports.Services;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;
using Ui.Mmc.Implementation.Nodes.Updater.ViewModel;
using Ui.Mmc.Implementation.ViewModel.Features;

using ConfigurationViewModels = Ui.Mmc.Implementation.Configuration;

namespace Ui.Mmc.Implementation {
    public partial class SecurityForExchangeSnapIn
    {
        /// <summary>
        /// Handed to every BasesUpdateViewModelArguments built by CreateBasesUpdateArguments: a
        /// 30-second span.
        /// </summary>
        private static readonly TimeSpan UpdateRequestedStateDuration = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Server mode: isProfile is false, the server name is passed, and task settings come from
        /// a standalone-server collection; that choice decides the cast in AddReportsPane's server
        /// branch.
        /// </summary>
        partial void AddReportsAndUpdatesPanes(ServerNodes server)
        {
            AddReportsPane(server.Reports, server.Loader, server.ProfileCentralization, false, server.Name,
                arguments => new ServerGeneratedReportListViewModel(arguments, new DagMembersEnumerator(_activeDirectoryConfiguration), server.Configuration),
                () => new StandaloneServerSubsetBasedReportGenerationTaskSettingsCollection());
            AddUpdatesPanes(server);
        }

        /// <summary>
        /// Creates three panes: one for each updater and a combined one. Each single pane loads the
        /// centralization view model and then its updater, but saves only the updater. The combined
        /// pane loads five targets and saves both updaters together.
        /// </summary>
        private void AddUpdatesPanes(ServerNodes server)
        {
            // Each updater gets its own AsyncRemoteTaskOperator; the task name string is what
            // selects the remote task. A started task reloads that updater's own node.
            var antivirus = new AntivirusUpdaterViewModel(CreateBasesUpdateArguments(server, server.AntivirusUpdates, "AntivirusUpdate"), new AntivirusBasesIssueDateViewModel(_resourceProvider, BasesAgeStatusCalculator.CreateAntivirusBasesAgeCalculator(_timeProvider))) { ProfileCentralization = server.ProfileCentralization };
            var antispam = new AntispamUpdaterViewModel(CreateBasesUpdateArguments(server, server.AntispamUpdates, "AntispamUpdate"), new AntispamBasesIssueDateViewModel(_resourceProvider, BasesAgeStatusCalculator.CreateAntispamBasesAgeCalculator(_timeProvider))) { ProfileCentralization = server.ProfileCentralization };
            // The same array instance is captured by the load delegate and stored in Tag, so the
            // objects exposed on the node are exactly the ones loaded.
            var antivirusTargets = new object[] { server.ProfileCentralization, antivirus };
            var antispamTargets = new object[] { server.ProfileCentralization, antispam };
            // Array.ForEach loads the targets in array order, so the centralization view model is
            // filled before the updater that references it.
            SetUpPane(server.AntivirusUpdates, antivirus, () => Array.ForEach(antivirusTargets, server.Loader.Load), () => server.Loader.Save(antivirus));
            server.AntivirusUpdates.Tag = antivirusTargets;
            SetUpPane(server.AntispamUpdates, antispam, () => Array.ForEach(antispamTargets, server.Loader.Load), () => server.Loader.Save(antispam));
            server.AntispamUpdates.Tag = antispamTargets;
            var actions = new ActionPaneItemsToComponentBinder
            {
                BoundItems = new[]
                {
                    new ActionPaneItemToComponentBinding { Item = new MmcActionsPaneItem(_resourceProvider.GetString_Update_UpdateAntivirusBasesNow(), MmcIcons.UpdateAv, server.AntivirusUpdates, () => ExecuteIfPossible(antivirus.StartUpdateCommand)), ComponentId = "Antivirus" },
                    new ActionPaneItemToComponentBinding { Item = new MmcActionsPaneItem(_resourceProvider.GetString_Update_UpdateAntispamBasesNow(), MmcIcons.UpdateAs, server.AntispamUpdates, () => ExecuteIfPossible(antispam.StartUpdateCommand)), ComponentId = "Antispam" }
                }
            };
            // The action binder is among these targets, so each load of the combined pane also
            // reloads the action bindings.
            var updatesTargets = new object[] { server.Features, server.ProfileCentralization, actions, antivirus, antispam };
            // No view model is given up front; it is created after the first load.
            SetUpPane(server.Updates, null, () =>
            {
                Array.ForEach(updatesTargets, server.Loader.Load);
                // The ?? keeps the first UpdatesPaneViewModel, so later loads reuse that instance
                // instead of replacing it. Creation is routed through _uiThread.
                _uiThread.Send(() => server.Updates.PaneViewModel = server.Updates.PaneViewModel ?? new UpdatesPaneViewModel(server.Features)
                {
                    AntivirusUpdates = antivirus,
                    AntispamUpdates = antispam,
                    BasesDistributionViewModel = new BasesDistributionViewModel(),
                    ProfileCentralization = server.ProfileCentralization
                });
            }, () => server.Loader.Save(antivirus, antispam));
            server.Updates.Tag = updatesTargets;
            // The action binder is loaded once right away. An exception handled here is written to
            // the console log and setup carries on; the true/false result is discarded.
            ExceptionHandling.CriticalExceptionSafeHandle(() =>
            {
                server.Loader.Load(actions);
                return true;
            }, exception =>
            {
                _consoleLogger.WriteException(exception);
                return false;
            });
        }

        /// <summary>
        /// The profile reports pane gets a fresh ProfileCentralizationViewModel of its own, not one
        /// shared with other panes, and no server name.
        /// </summary>
        partial void AddProfileReportsAndUpdatesPanes(ProfileNodes profile)
        {
            AddReportsPane(profile.Reports, profile.Loader, new ConfigurationViewModels.ProfileCentralizationViewModel(), true, null,
                arguments => new ProfileGeneratedReportListViewModel(arguments, profile.Profile.Name),
                () => new ProfileSubsetBasedReportGenerationTaskSettingsCollection(profile.Profile.Name));
            AddUpdatesPanes(profile);
            // User roles here are created for this profile, unlike CreateDashboard, which uses
            // roles created without a profile.
            var license = new ProfileDashboardLicenseViewModel(profile.Navigation.Create(profile.Node), _resourceProvider, _resourceProvider.GetString_Dashbord_Licence(), _activeDirectoryConfiguration,
                _resourceProvider.GetString_Licensing_KeyDoesNotProvideSupport(), _activeDirectory.CreateUserRoles(profile.Profile));
            // Precondition: the node's Tag must already hold a ServerStatesListViewModel,
            // otherwise the cast throws InvalidCastException.
            profile.Node.PaneViewModel = new ProfileViewModel(profile.Profile.DisplayName, license, (ServerStatesListViewModel)profile.Node.Tag);
            // Each run queues a new job. Because Select is lazy, FirstOrDefault stops at the first
            // non-null status, and a failing server yields null and is skipped. Example: with
            // members A, B and C, if A throws and B answers, C is never queried. If no member
            // answers, the licence view keeps its previous status.
            System.Action feedLicense = () => _jobExecuter.Add(() =>
            {
                var status = _activeDirectoryConfiguration.Load<IProfilesListSubset>().GetProfileByName(profile.Profile.Name).Members(_activeDirectoryConfiguration.Load<IServerProductInstallationList3>())
                    .Select(member => ExceptionHandling.CriticalExceptionSafeHandle(() => _providerFactory.GetProvider(member.ServerFqdn).GetService<ILicensingProvider>().GetLicensingStatus(), exception => null))
                    .FirstOrDefault(licensing => licensing != null);
                if (status != null)
                {
                    _uiThread.Send(() => license.UpdateLicensingStatus(status));
                }
            });
            // The status is fetched both when the node is shown and on every refresh.
            profile.Node.Showing += feedLicense;
            profile.Node.SubscribeOnRefreshing(feedLicense);
        }

        /// <summary>
        /// Checks and executes with a null parameter; if the command cannot run, nothing happens
        /// and nothing is reported.
        /// </summary>
        private static void ExecuteIfPossible(System.Windows.Input.ICommand command)
        {
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        /// <summary>
        /// Takes the dashboard data from the server's own provider and formats dates with the
        /// current culture; the two bases age calculators are separate, one for antivirus and one
        /// for antispam.
        /// </summary>
        private DashboardViewModel CreateDashboard(ServerNodes server)
        {
            return new DashboardViewModel(_resourceProvider, CultureInfo.CurrentCulture.DateTimeFormat, _providerFactory.GetProvider(server.Name).GetService<IDashboardDataProvider>(), _uiThread,
                server.Navigation.Create(server.Node), _activeDirectory.CreateUserRoles(),
                BasesAgeStatusCalculator.CreateAntivirusBasesAgeCalculator(_timeProvider), BasesAgeStatusCalculator.CreateAntispamBasesAgeCalculator(_timeProvider));
        }

        /// <summary>
        /// The provider is resolved through a lambda on each use, not once here.
        /// </summary>
        private BasesUpdateViewModelArguments CreateBasesUpdateArguments(ServerNodes server, ResultPaneNode node, string updateTaskName)
        {
            var updateOperator = new AsyncRemoteTaskOperator(() => _providerFactory.GetProvider(server.Name), updateTaskName, _jobExecuter, _uiThread, _messageBoxErrorPresenter);
            // Starting a remote task triggers the node's LoadCommand, so the pane reloads after
            // each update task starts.
            updateOperator.TaskStarted += () => node.LoadCommand.Execute(null);
            return new BasesUpdateViewModelArguments(new DialogInputRequester(ShowDialog, InputKind.Folder), _delayedJobExecuter, UpdateRequestedStateDuration, _validator, _serializerProvider, updateOperator, _resourceProvider);
        }

        /// <summary>
        /// Builds a reports pane for either a server or a profile. isProfile picks the quick-report
        /// and task-factory types and the list of loaded targets. The caller's delegates create the
        /// generated-report list and the task settings collection.
        /// </summary>
        private void AddReportsPane(ResultPaneNode node, BatchLoader loader, ConfigurationViewModels.ProfileCentralizationViewModel profileCentralization, bool isProfile, string serverName,
            Func<GeneratedReportListViewModelArguments, GeneratedReportListViewModelBase> createGeneratedReports,
            Func<System.Collections.ObjectModel.ObservableCollection<global::Configuration.SecurityForExchange.Statistics.IRenviliaReportGenerationTaskScheduleSettingsSubset>> createTaskSettings)
        {
            // Declared before SetUpPane because the load lambda captures the variable; it is only
            // assigned at the end. A load run before then would pass null to Array.ForEach, which
            // throws ArgumentNullException.
            object[] targets = null;
            // The save delegate does nothing, so this pane writes nothing back through the loader.
            var refreshingManager = SetUpPane(node, null, () => Array.ForEach(targets, loader.Load), Actions.DoNothing);
            var operationPerformer = new SynchronousTrackableAsyncOperationPerformer(_messageBoxErrorPresenter);
            var reportPresenter = new ReportPresenter(ShowDialog, _messageBoxErrorPresenter);
            var dateTimeFormatter = new ReportDateTimeFormatter(CultureInfo.CurrentCulture, _timeProvider);
            var emailConfiguration = new RenviliaEmailConfigurationProvider();
            // Quick reports and scheduled tasks get separate type and area view models, so each
            // loads and edits its own selection.
            var quickReportType = new ReportTypeAndDetalizationViewModel(_resourceProvider);
            var taskReportType = new ReportTypeAndDetalizationViewModel(_resourceProvider);
            var quickReportArea = new ReportAreaViewModel(_resourceProvider);
            var taskReportArea = new ReportAreaViewModel(_resourceProvider);
            var quickReportArguments = new QuickReportGeneratingPropertiesViewModelArguments(quickReportType, new ReportGeneratingTimeFrameViewModel(_timeProvider), new ReportFullNameGenerator(_resourceProvider), profileCentralization, _timeProvider);
            // Called once. The collection is shared by the task list, the loaded targets and, for
            // servers, the identifier lambda.
            var taskSettings = createTaskSettings();
            QuickReportGeneratingPropertiesViewModelBase quickReport;
            ReportGeneratingTaskSettingsViewModelFactoryBase taskSettingsFactory;
            // In profile mode the quick report and task factory use area view models. In server
            // mode the quick report uses the server name, and the factory gets the server
            // identifier through a lambda.
            if (isProfile)
            {
                quickReport = new ProfileQuickReportGeneratingPropertiesViewModel(quickReportArguments, quickReportArea);
                taskSettingsFactory = new ProfileReportGeneratingTaskSettingsViewModelFactory(_validator, _timeProvider, profileCentralization, emailConfiguration, new EmailConfigurationWarningViewModel(emailConfiguration), taskReportType, taskReportArea, _resourceProvider);
            }
            else
            {
                quickReport = new ServerQuickReportGeneratingPropertiesViewModel(quickReportArguments, serverName);
                // The cast assumes createTaskSettings produced a
                // StandaloneServerSubsetBasedReportGenerationTaskSettingsCollection. The lambda
                // runs only when the factory asks for the identifier, so it reads the collection
                // as loaded by then.
                taskSettingsFactory = new ServerReportGeneratingTaskSettingsViewModelFactory(_validator, _timeProvider, profileCentralization, emailConfiguration, new EmailConfigurationWarningViewModel(emailConfiguration), taskReportType, () => ((StandaloneServerSubsetBasedReportGenerationTaskSettingsCollection)taskSettings).ServerProductInstallation.ServerIdentifier, _resourceProvider);
            }
            // The operation performer, report presenter and date formatter are shared with the
            // task list built next.
            var generatedReports = createGeneratedReports(new GeneratedReportListViewModelArguments(_resourceProvider, operationPerformer, _asyncBatchRemoteOperationsPerformer, reportPresenter,
                new DistributedReportBrowser(_providerFactory), _configurationManagerFactory, refreshingManager, new DialogInputRequester(ShowDialog, InputKind.SaveFile), _confirmationRequester, dateTimeFormatter,
                new ComponentLogger<ReportsNodeEvent>(_logger), _timeProvider, CultureInfo.CurrentCulture));
            // The container is shared by ServerTimeProviderFactory and the task list arguments,
            // and is loaded first among the targets.
            var settingsContainer = new ReportsSettingsContainer();
            var tasks = new ReportGenerationTaskListViewModel(new ReportGenerationTaskListViewModelArguments(taskSettings, dateTimeFormatter,
                new DeferredEntityRequester<ReportGenerationTaskSettings>(() => new ReportGeneratingTaskSettingsRequester(taskSettingsFactory, _resourceProvider.GetString_Nodes_Reports(), _dataEditDialogPresenter)),
                _objectCreator, operationPerformer, _providerFactory, refreshingManager, _confirmationRequester, reportPresenter, _configurationManagerFactory,
                new ComponentLogger<ReportViewModelEvents>(_logger), new CommonServices(_timeProvider, _resourceProvider, CultureInfo.CurrentCulture),
                new ServerTimeProviderFactory(_timeProvider, settingsContainer), settingsContainer));
            // The pane refreshes through refreshingManager.AsyncRefresh, the same manager the load
            // delegate was registered with.
            node.PaneViewModel = new ReportsViewModel(new ReportViewModelArguments(reportPresenter, tasks, generatedReports,
                new DeferredEntityRequester<ReportGeneratingProperties>(() => new ReportGeneratingPropertiesRequester(quickReport, _resourceProvider.GetString_Nodes_Reports(), _dataEditDialogPresenter)),
                _providerFactory), refreshingManager.AsyncRefresh);
            // A profile loads 9 targets, including both area view models and its centralization
            // view model. A server loads 7, with the task settings factory and without the area
            // and centralization view models.
            targets = isProfile
                ? new object[] { settingsContainer, taskSettings, generatedReports, quickReportType, taskReportType, quickReportArea, taskReportArea, profileCentralization, emailConfiguration }
                : new object[] { settingsContainer, taskSettings, generatedReports, quickReportType, taskReportType, emailConfiguration, taskSettingsFactory };
            node.Tag = targets;
        }

        /// <summary>
        /// A configuration manager scoped to one profile. It builds the profile centralization and
        /// deployment information subsets in memory and passes every other load to the wrapped
        /// manager.
        /// </summary>
        private sealed class ProfileScopedConfiguration : IConfigurationManager
        {
            private readonly IConfigurationManager _activeDirectory;
            private readonly SubsetObjectCreator _objectCreator;
            private readonly string _profileName;

            public ProfileScopedConfiguration(IConfigurationManager activeDirectory, SubsetObjectCreator objectCreator, string profileName)
            {
                _activeDirectory = activeDirectory;
                _objectCreator = objectCreator;
                _profileName = profileName;
            }

            public object Load(Type subsetInterface)
            {
                // A new object is built on each call, marking the profile server state owned by
                // this profile name; nothing is read from storage.
                if (subsetInterface == typeof(IProfileCentralizationSubset))
                {
                    var profileCentralization = _objectCreator.CreateObject<IProfileCentralizationSubset>();
                    profileCentralization.ProfileEnvironment = new ProfileCentralizationEnvironment { State = ProfileCentralizationState.ProfileServer, OwningProfile = _profileName };
                    return profileCentralization;
                }
                // Gathers each distinct component id across the profile's members. Example:
                // members with components {X, Y} and {Y, Z} give three entries, X, Y and Z, each
                // with only ComponentId set.
                if (subsetInterface == typeof(IRenviliaDeploymentInformation))
                {
                    var deployment = _objectCreator.CreateObject<IRenviliaDeploymentInformation>();
                    var members = _activeDirectory.Load<IProfilesListSubset>().GetProfileByName(_profileName).Members(_activeDirectory.Load<IServerProductInstallationList3>());
                    foreach (var componentId in members.SelectMany(member => member.DeploymentInformation.Components).Select(component => component.ComponentId).Distinct())
                    {
                        var component = _objectCreator.CreateObject<IComponentInformation>();
                        component.ComponentId = componentId;
                        deployment.Components.Add(component);
                    }
                    return deployment;
                }
                // Any other subset type is loaded unchanged from the wrapped manager.
                return _activeDirectory.Load(subsetInterface);
            }

            /// <summary>
            /// Every save is forwarded as-is, including objects that Load built in memory.
            /// </summary>
            public void Save(object subset)
            {
                _activeDirectory.Save(subset);
            }
        }
    }
}
