using System;
using System.Globalization;
using System.IO;

using Common.Logging;
using Common.Services;

using Configuration.SecurityForExchange;

using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Patterns;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Storage;
using Enterprise.Configuration.Transport;
using Enterprise.Configuration.UpdateNotifications;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.ConnectionManagement;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ResultPane;
using Enterprise.Ui.Mmc.Presentation.ResultPane.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Microsoft.ManagementConsole;

using Resources.Strings;

using Ui.Mmc.Implementation.Application;
using Ui.Mmc.Implementation.Commands;
using Ui.Mmc.Implementation.ConnectionManagement;
using Ui.Mmc.Implementation.Controls.Backup.Services;
using Ui.Mmc.Implementation.Logging;
using Ui.Mmc.Implementation.ViewModel;
using Ui.Mmc.Implementation.ViewModel.Features;

using ConfigurationViewModels = Ui.Mmc.Implementation.Configuration;

namespace Ui.Mmc.Implementation {
    public class SecurityForExchangeSnapIn : SnapIn
    {
        public const string ConsoleHomeVariable = "SECURITY_FOR_EXCHANGE_CONSOLE_HOME";

        private static readonly TimeSpan PaneRefreshPeriod = TimeSpan.FromMinutes(1);

        private IResourceProvider _resourceProvider;
        private UiThread _uiThread;
        private ThreadPoolJobExecuter _jobExecuter;
        private IDelayedJobExecuter _delayedJobExecuter;
        private SubsetObjectCreator _objectCreator;
        private XmlSubsetSerializerProvider _serializerProvider;
        private MmcLogger _logger;
        private MmcVerboseLogger _verboseLogger;
        private IHandler<Exception, ErrorViewModel> _errorFilter;
        private IProviderFactory _providerFactory;
        private ConfigurationViewModels.UiRemoteConfigurationManagerFactory _configurationManagerFactory;
        private ConnectionManager _connectionManager;
        private IHelpPresenter _helpPresenter;

        protected override void OnInitialize()
        {
            _resourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(CultureInfo.CurrentUICulture);
            var consoleHome = Environment.GetEnvironmentVariable(ConsoleHomeVariable) ??
                              Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SecurityForExchange");
            _objectCreator = new SubsetObjectCreator();
            var defaultSubsetProvider = DefaultSubsets.Create(_objectCreator);
            _serializerProvider = new XmlSubsetSerializerProvider(_objectCreator);
            var consoleConfiguration = new FileConfigurationManager(consoleHome, _serializerProvider, defaultSubsetProvider);

            _logger = new MmcLogger(() => new FileLogger(Path.Combine(consoleHome, "console.log")), new ComponentLogger(new TraceLogger(), "Console"));
            var consoleLogger = new ComponentLogger<ConsoleLogEvents>(_logger);
            _verboseLogger = new MmcVerboseLogger(consoleLogger);
            _uiThread = new UiThread(consoleLogger.WriteException);
            _jobExecuter = new ThreadPoolJobExecuter(consoleLogger.WriteException);
            _delayedJobExecuter = new TimerDelayedJobExecuter(_jobExecuter);
            var consoleLoader = new BatchLoader(consoleConfiguration, _uiThread);
            consoleLoader.Load(_logger);
            consoleLoader.Load(_verboseLogger);

            _errorFilter = new MmcErrorFilterFactory(consoleLogger, _resourceProvider).CreateErrorFilter();
            _providerFactory = new RemoteProviderFactory();
            _configurationManagerFactory = new ConfigurationViewModels.UiRemoteConfigurationManagerFactory(_providerFactory, _serializerProvider, _objectCreator, defaultSubsetProvider, _resourceProvider);
            _helpPresenter = OnlineHelpPresenterFactory.CreateOnlineHelpPresenter(CultureInfo.CurrentUICulture, _resourceProvider);

            var productName = _resourceProvider.GetString_Common_ProductName();
            var connectionTester = new ConnectionTester(
                _providerFactory,
                new MessageBoxConfirmationRequester(ShowMessageBox, productName),
                new SynchronousTrackableAsyncOperationPerformer(new ViewModelBasedErrorPresenter(_errorFilter)),
                _errorFilter,
                new ServerDeploymentInformationRetriever(consoleConfiguration, _serializerProvider, _objectCreator),
                _resourceProvider);
            _connectionManager = new ConnectionManager();
            _connectionManager.ConnectionAdding += new ConnectionCreatingEventBinder(connectionTester.TestConnection).OnConnectionCreating;
            _connectionManager.ConnectionAdded += AddServerNode;

            RootNode = new ScopeNode { DisplayName = productName, ImageIndex = MmcIcons.Logotype, SelectedImageIndex = MmcIcons.Logotype };
        }

        protected override void OnLoadCustomData(string[] data)
        {
            foreach (var serverName in data)
            {
                _connectionManager.AddConnection(serverName);
            }
        }

        protected override void OnShutdown()
        {
            _uiThread.Dispose();
            _logger.Dispose();
        }

        private void AddServerNode(string serverName)
        {
            _verboseLogger.Write(() => "Connected to " + serverName);
            var subsetUpdateNotifier = new SubsetUpdateNotifier();
            var configuration = _configurationManagerFactory.GetConfigurationManager(_providerFactory.GetProvider(serverName).GetService<ISettingsService>(), subsetUpdateNotifier);
            var loader = new BatchLoader(configuration, _uiThread);

            var serverNode = CreatePaneNode(serverName, MmcIcons.Server, loader, new FeaturesViewModel(), new ConfigurationViewModels.ProfileCentralizationViewModel());
            new ConfigurationViewModels.MmcSubsetsPeriodicReloader(subsetUpdateNotifier, _delayedJobExecuter);
            subsetUpdateNotifier.SubsetUpdated += subsetType => ReloadPanes(serverNode, loader, subsetType);
            RootNode.Children.Add(serverNode);
        }

        private void ReloadPanes(ScopeNode node, BatchLoader loader, Type subsetType)
        {
            var paneNode = node as ResultPaneNode;
            if (paneNode != null && Array.Exists((object[])paneNode.Tag, target => loader.Loads(target, subsetType)))
            {
                paneNode.LoadCommand.Execute(null);
            }
            foreach (var child in node.Children)
            {
                ReloadPanes(child, loader, subsetType);
            }
        }

        private ResultPaneNode CreatePaneNode(string name, int imageIndex, BatchLoader loader, params object[] viewModels)
        {
            var node = new ResultPaneNode { DisplayName = name, ImageIndex = imageIndex, SelectedImageIndex = imageIndex, PaneViewModel = viewModels[0], Tag = viewModels };
            var errorPresenter = new ViewModelBasedErrorPresenter(_errorFilter);
            var loadCommand = new AsyncCommandExecuterWithAwaiter(_uiThread, new CommandSkeleton(() => Array.ForEach(viewModels, loader.Load)), _jobExecuter, errorPresenter);
            var refreshingManager = new ResultPaneRefreshingManager(node, () => loadCommand);
            refreshingManager.Initialize();
            new PaneRefresher(refreshingManager, new PeriodicTriggerer(node, _uiThread, _delayedJobExecuter)).SetupAutomaticPageRefreshWithErrorIndication(PaneRefreshPeriod);
            node.ErrorPaneViewModel = new RefreshingErrorPaneViewModel(errorPresenter, refreshingManager);
            node.LoadCommand = loadCommand;
            node.SaveCommand = new AsyncSaveCommand(new AsyncCommandExecuterWithAwaiter(_uiThread, new CommandSkeleton(() => Array.ForEach(viewModels, loader.Save)), _jobExecuter, errorPresenter), node);
            return node;
        }
    }
}
