using System;
using System.Globalization;
using System.Linq;

using Common.Logging;
using Common.Statistics;

using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;

using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Configuration;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Presenters;
using Enterprise.Ui.Mmc.Presentation.ResultPane.ViewModel;

using Ui.Mmc.Implementation.Application;
using Ui.Mmc.Implementation.Controls.Backup.Services;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Ui.Mmc.Implementation.Nodes.Reports.Services;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;

using ConfigurationViewModels = Ui.Mmc.Implementation.Configuration;

namespace Ui.Mmc.Implementation {
    public partial class SecurityForExchangeSnapIn
    {
        partial void AddReportsAndUpdatesPanes(ServerNodes server)
        {
            AddReportsPane(server.Reports, server.Loader, server.ProfileCentralization, false, server.Name,
                arguments => new ServerGeneratedReportListViewModel(arguments, new DagMembersEnumerator(_activeDirectoryConfiguration), server.Configuration),
                () => new StandaloneServerSubsetBasedReportGenerationTaskSettingsCollection());
        }

        partial void AddProfileReportsAndUpdatesPanes(ProfileNodes profile)
        {
            AddReportsPane(profile.Reports, new BatchLoader(new ProfileScopedConfiguration(_activeDirectoryConfiguration, profile.Profile.Name), _uiThread),
                new ConfigurationViewModels.ProfileCentralizationViewModel(), true, null,
                arguments => new ProfileGeneratedReportListViewModel(arguments, profile.Profile.Name),
                () => new ProfileSubsetBasedReportGenerationTaskSettingsCollection(profile.Profile.Name));
        }

        private void AddReportsPane(ResultPaneNode node, BatchLoader loader, ConfigurationViewModels.ProfileCentralizationViewModel profileCentralization, bool isProfile, string serverName,
            Func<GeneratedReportListViewModelArguments, GeneratedReportListViewModelBase> createGeneratedReports,
            Func<System.Collections.ObjectModel.ObservableCollection<global::Configuration.SecurityForExchange.Statistics.IRenviliaReportGenerationTaskScheduleSettingsSubset>> createTaskSettings)
        {
            object[] targets = null;
            var refreshingManager = SetUpPane(node, null, () => Array.ForEach(targets, loader.Load), Actions.DoNothing);
            var timeProvider = new LocalTimeProvider();
            var operationPerformer = new SynchronousTrackableAsyncOperationPerformer(new MessageBoxErrorPresenter(_errorFilter, _dialogPresenter));
            var confirmationRequester = new MessageBoxConfirmationRequester(ShowMessageBox, _resourceProvider.GetString_Common_ProductName());
            var reportPresenter = new ReportPresenter(ShowDialog, new MessageBoxErrorPresenter(_errorFilter, _dialogPresenter));
            var dateTimeFormatter = new ReportDateTimeFormatter(CultureInfo.CurrentCulture, timeProvider);
            var dataEditDialogPresenter = new DataEditDialogPresenter(ShowDialog);
            var emailConfiguration = new RenviliaEmailConfigurationProvider();
            var quickReportType = new ReportTypeAndDetalizationViewModel(_resourceProvider);
            var taskReportType = new ReportTypeAndDetalizationViewModel(_resourceProvider);
            var quickReportArea = new ReportAreaViewModel(_resourceProvider);
            var taskReportArea = new ReportAreaViewModel(_resourceProvider);
            var quickReportArguments = new QuickReportGeneratingPropertiesViewModelArguments(quickReportType, new ReportGeneratingTimeFrameViewModel(timeProvider), new ReportFullNameGenerator(_resourceProvider), profileCentralization, timeProvider);
            QuickReportGeneratingPropertiesViewModelBase quickReport;
            ReportGeneratingTaskSettingsViewModelFactoryBase taskSettingsFactory;
            if (isProfile)
            {
                quickReport = new ProfileQuickReportGeneratingPropertiesViewModel(quickReportArguments, quickReportArea);
                taskSettingsFactory = new ProfileReportGeneratingTaskSettingsViewModelFactory(new SubsetValidator(), timeProvider, profileCentralization, emailConfiguration, new EmailConfigurationWarningViewModel(emailConfiguration), taskReportType, taskReportArea);
            }
            else
            {
                quickReport = new ServerQuickReportGeneratingPropertiesViewModel(quickReportArguments, serverName);
                taskSettingsFactory = new ServerReportGeneratingTaskSettingsViewModelFactory(new SubsetValidator(), timeProvider, profileCentralization, emailConfiguration, new EmailConfigurationWarningViewModel(emailConfiguration), taskReportType, () => serverName);
            }
            var generatedReports = createGeneratedReports(new GeneratedReportListViewModelArguments(_resourceProvider, operationPerformer, _asyncBatchRemoteOperationsPerformer, reportPresenter,
                new DistributedReportBrowser(_providerFactory), _configurationManagerFactory, refreshingManager, new SaveFilePathRequester(ShowDialog), confirmationRequester, dateTimeFormatter,
                new ComponentLogger<ReportsNodeEvent>(_logger), timeProvider, CultureInfo.CurrentCulture));
            var taskSettings = createTaskSettings();
            var settingsContainer = new ReportsSettingsContainer();
            var tasks = new ReportGenerationTaskListViewModel(new ReportGenerationTaskListViewModelArguments(taskSettings, dateTimeFormatter,
                new DeferredEntityRequester<ReportGenerationTaskSettings>(() => new ReportGeneratingTaskSettingsRequester(taskSettingsFactory, _resourceProvider.GetString_Nodes_Reports(), dataEditDialogPresenter)),
                _objectCreator, operationPerformer, _providerFactory, refreshingManager, confirmationRequester, reportPresenter, _configurationManagerFactory,
                new ComponentLogger<ReportViewModelEvents>(_logger), new CommonServices(timeProvider, _resourceProvider, CultureInfo.CurrentCulture),
                new ServerTimeProviderFactory(timeProvider, settingsContainer), settingsContainer));
            node.PaneViewModel = new ReportsViewModel(new ReportViewModelArguments(reportPresenter, tasks, generatedReports,
                new DeferredEntityRequester<ReportGeneratingProperties>(() => new ReportGeneratingPropertiesRequester(quickReport, _resourceProvider.GetString_Nodes_Reports(), dataEditDialogPresenter)),
                _providerFactory), refreshingManager.AsyncRefresh);
            targets = isProfile
                ? new object[] { settingsContainer, taskSettings, generatedReports, quickReportType, taskReportType, quickReportArea, taskReportArea, profileCentralization, emailConfiguration }
                : new object[] { settingsContainer, taskSettings, generatedReports, quickReportType, taskReportType, emailConfiguration };
            node.Tag = targets;
        }

        private sealed class ProfileScopedConfiguration : IConfigurationManager
        {
            private readonly IConfigurationManager _activeDirectory;
            private readonly string _profileName;
            private readonly SubsetObjectCreator _objectCreator = new SubsetObjectCreator();

            public ProfileScopedConfiguration(IConfigurationManager activeDirectory, string profileName)
            {
                _activeDirectory = activeDirectory;
                _profileName = profileName;
            }

            public object Load(Type subsetInterface)
            {
                if (subsetInterface == typeof(IProfileCentralizationSubset))
                {
                    var profileCentralization = _objectCreator.CreateObject<IProfileCentralizationSubset>();
                    profileCentralization.ProfileEnvironment = new ProfileCentralizationEnvironment { State = ProfileCentralizationState.Enabled, OwningProfile = _profileName };
                    return profileCentralization;
                }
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
                return _activeDirectory.Load(subsetInterface);
            }

            public void Save(object subset)
            {
                _activeDirectory.Save(subset);
            }
        }
    }
}
