/*
 * Sets up the snap-in. OnInitialize builds the shared services, logging and dialogs in dependency
 * order, then roots the scope tree at a product node that holds the profile list. Each connected
 * server adds a server node through ConnectionManager.ConnectionAdded, and each profile from the
 * Active Directory profile manager adds a profile node; both get their child panes from ChildNodes
 * and the partial Add...Panes methods. SetUpPane gives every result node async load and save
 * commands, a one-minute auto refresh and an error pane. When a subset is updated, the code walks
 * that server's node tree and re-runs the load of each pane whose Tag holds a target of the
 * updated subset type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using Common.ActiveDirectoryConfigurationStorage;
using Common.Logging;
using Common.Services;

using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;

using Enterprise.Common;
using Enterprise.Common.ActiveDirectory;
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
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.ConnectionManagement;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ResultPane;
using Enterprise.Ui.Mmc.Presentation.ResultPane.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Microsoft.ManagementConsole;

using Resources.Strings;

using Ui.Mmc.Implementation.Application;
using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;
using Ui.Mmc.Implementation.Commands;
using Ui.Mmc.Implementation.ConnectionManagement;
using Ui.Mmc.Implementation.Controls.Backup.Services;
using Ui.Mmc.Implementation.Dialogs;
using Ui.Mmc.Implementation.Dialogs.EntityRequester;
using Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel;
using Ui.Mmc.Implementation.Logging;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel;
using Ui.Mmc.Implementation.ViewModel;
using Ui.Mmc.Implementation.ViewModel.Features;

using ConfigurationViewModels = Ui.Mmc.Implementation.Configuration;

namespace Ui.Mmc.Implementation {
    public partial class SecurityForExchangeSnapIn : SnapIn
    {
        /// <summary>
        /// Environment variable whose value, when set, replaces the default console home folder
        /// under LocalApplicationData.
        /// </summary>
        public const string ConsoleHomeVariable = "SECURITY_FOR_EXCHANGE_CONSOLE_HOME";

        /// <summary>
        /// Auto-refresh interval given to every pane in SetUpPane.
        /// </summary>
        private static readonly TimeSpan PaneRefreshPeriod = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Used both as the per-server timeout of batch remote operations and as the longest wait
        /// for the first profile listing.
        /// </summary>
        private static readonly TimeSpan SingleServerRequestTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Ages handed to each profile's server-state list: 7 days for antivirus bases and 1 day
        /// for antispam bases.
        /// </summary>
        private static readonly TimeSpan AntivirusBasesObsolescenceThreshold = TimeSpan.FromDays(7);
        private static readonly TimeSpan AntispamBasesObsolescenceThreshold = TimeSpan.FromDays(1);
        /// <summary>
        /// Passed as the parallelism of the batch remote operations performer, so at most eight
        /// server requests are in flight together.
        /// </summary>
        private const int ServerRequestsParallelism = 8;

        private readonly CurrentTimeProvider _timeProvider = new CurrentTimeProvider();
        private readonly SubsetValidator _validator = new SubsetValidator();
        private IResourceProvider _resourceProvider;
        private string _productName;
        private UiThread _uiThread;
        private ThreadPoolJobExecuter _jobExecuter;
        private TimerDelayedJobExecuter _delayedJobExecuter;
        private SubsetObjectCreator _objectCreator;
        private DefaultSubsetProvider _defaultSubsetProvider;
        private XmlSubsetSerializerProvider _serializerProvider;
        private IConfigurationManager _localConfiguration;
        private MmcLogger _logger;
        private MmcVerboseLogger _verboseLogger;
        private IHandler<Exception, ErrorViewModel> _errorFilter;
        private IProviderFactory _providerFactory;
        private ConfigurationViewModels.UiRemoteConfigurationManagerFactory _configurationManagerFactory;
        private ConnectionManager _connectionManager;
        private IHelpPresenter _helpPresenter;
        private ComponentLogger<ConsoleLogEvents> _consoleLogger;
        private IDialogPresenter _dialogPresenter;
        private MessageBoxErrorPresenter _messageBoxErrorPresenter;
        private MessageBoxConfirmationRequester _confirmationRequester;
        private MessageBoxUserNotifier _userNotifier;
        private DataEditDialogPresenter _dataEditDialogPresenter;
        private HelpExecuter _helpExecuter;
        private DialogAdObjectPicker _adObjectPicker;
        private IConfigurationManager _activeDirectoryConfiguration;
        private BatchLoader _activeDirectoryLoader;
        private ActiveDirectoryConfigurationManager _activeDirectory;
        private ProfileManager _profileManager;
        private ProfileListNode _profileListNode;
        private IAsyncBatchRemoteOperationsPerformer _asyncBatchRemoteOperationsPerformer;

        protected override void OnInitialize()
        {
            // Strings come from the current UI culture, and the same culture selects the online
            // help presenter below.
            _resourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(CultureInfo.CurrentUICulture);
            // Falls back to LocalApplicationData\SecurityForExchange when the variable is unset.
            // This folder holds the local file configuration and console.log.
            var consoleHome = Environment.GetEnvironmentVariable(ConsoleHomeVariable) ??
                              Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SecurityForExchange");
            _objectCreator = new SubsetObjectCreator();
            _defaultSubsetProvider = DefaultSubsets.Create(_objectCreator);
            _serializerProvider = new XmlSubsetSerializerProvider(_objectCreator);
            _localConfiguration = new FileConfigurationManager(consoleHome, _serializerProvider, _defaultSubsetProvider);

            // The file logger is created only when MmcLogger invokes the lambda. Trace output goes
            // through a separate component logger named Console.
            _logger = new MmcLogger(() => new FileLogger(Path.Combine(consoleHome, "console.log")), new ComponentLogger(new TraceLogger(), "Console"));
            _consoleLogger = new ComponentLogger<ConsoleLogEvents>(_logger);
            _verboseLogger = new MmcVerboseLogger(_consoleLogger);
            // Both executers receive WriteException as their exception callback, so failed jobs
            // end up in the console log.
            _uiThread = new UiThread(_consoleLogger.WriteException);
            _jobExecuter = new ThreadPoolJobExecuter(_consoleLogger.WriteException);
            _delayedJobExecuter = new TimerDelayedJobExecuter(_jobExecuter);
            // Logger settings are read from the local file configuration before the services that
            // log are built.
            var consoleLoader = new BatchLoader(_localConfiguration, _uiThread);
            consoleLoader.Load(_logger);
            consoleLoader.Load(_verboseLogger);

            _errorFilter = new MmcErrorFilterFactory(_consoleLogger, _resourceProvider).CreateErrorFilter();
            _providerFactory = new RemoteProviderFactory();
            _configurationManagerFactory = new ConfigurationViewModels.UiRemoteConfigurationManagerFactory(_providerFactory, _serializerProvider, _objectCreator, _defaultSubsetProvider, _resourceProvider);
            _helpPresenter = OnlineHelpPresenterFactory.CreateOnlineHelpPresenter(CultureInfo.CurrentUICulture, _resourceProvider);
            _helpExecuter = new HelpExecuter(_helpPresenter);
            _productName = _resourceProvider.GetString_Common_ProductName();
            // All message boxes and dialogs route through the SnapIn's ShowMessageBox and
            // ShowDialog.
            _dialogPresenter = new DialogPresenter(ShowMessageBox, ShowDialog);
            _messageBoxErrorPresenter = new MessageBoxErrorPresenter(_errorFilter, _dialogPresenter);
            _confirmationRequester = new MessageBoxConfirmationRequester(ShowMessageBox, _productName);
            _userNotifier = new MessageBoxUserNotifier(ShowMessageBox, _productName);
            _dataEditDialogPresenter = new DataEditDialogPresenter(ShowDialog, _uiThread);
            _adObjectPicker = new DialogAdObjectPicker(ShowDialog);

            var connectionTester = new ConnectionTester(
                _providerFactory,
                _confirmationRequester,
                new SynchronousTrackableAsyncOperationPerformer(new ViewModelBasedErrorPresenter(_errorFilter)),
                _errorFilter,
                new ServerDeploymentInformationRetriever(_localConfiguration, _serializerProvider, _objectCreator),
                _resourceProvider);
            _connectionManager = new ConnectionManager();
            // Each new connection is first passed to ConnectionTester.TestConnection.
            // ConnectionAdded then builds the server node through AddServerNode.
            _connectionManager.ConnectionAdding += new ConnectionCreatingEventBinder(connectionTester.TestConnection).OnConnectionCreating;
            _connectionManager.ConnectionAdded += AddServerNode;

            RootNode = new ScopeNode { DisplayName = _productName, ImageIndex = MmcIcons.Logotype, SelectedImageIndex = MmcIcons.Logotype };
            // The profile list is the first child and server nodes are appended after it, which
            // FindServerNode relies on when it takes the last child.
            RootNode.Children.Add(CreateProfileListNode());
        }

        private ProfileListNode CreateProfileListNode()
        {
            _activeDirectory = new ActiveDirectoryConfigurationManager();
            // The loader and the profile manager use this wrapper around the Active Directory
            // manager, not the raw manager.
            _activeDirectoryConfiguration = new ConfigurationViewModels.ProvidingNiceErrorsConfigurationManagerWrapper(_activeDirectory, _resourceProvider);
            _activeDirectoryLoader = new BatchLoader(_activeDirectoryConfiguration, _uiThread);
            _asyncBatchRemoteOperationsPerformer = new AsyncBatchRemoteOperationsPerformer(_jobExecuter, _delayedJobExecuter, _jobExecuter, _timeProvider, SingleServerRequestTimeout, ServerRequestsParallelism, _uiThread);
            var operationPerformer = new SynchronousTrackableAsyncOperationPerformer(_messageBoxErrorPresenter);
            var profileNameRequesterFactory = new StringRequesterFactory(_resourceProvider.GetString_Profiles_ProfileNameDescription(), "ProfilesNode_General", _resourceProvider);
            _profileListNode = new ProfileListNode(CreateProfileNode, FindServerNode) { DisplayName = _resourceProvider.GetString_Profiles_NodeName(), ImageIndex = MmcIcons.Profiles, SelectedImageIndex = MmcIcons.Profiles };
            // Profile node tags are the ServerStatesListViewModel instances set in
            // CreateProfileNode; each one is disposed when its profile node is removed.
            _profileListNode.ProfileNodeRemoved += profileNode => ((IDisposable)profileNode.Tag).Dispose();
            // Signalled by ProfileListModified, so the method can wait for the first profile
            // listing before returning the node.
            var profilesListed = new ManualResetEventSlim();
            // ProfileManager is created and subscribed on the UI thread. The code after this call
            // reads _profileManager, so it relies on the delegate having run by the time Send
            // returns.
            _uiThread.Send(() =>
            {
                _profileManager = new ProfileManager(
                    new ProfileConfigurationManager(_activeDirectoryConfiguration),
                    _objectCreator,
                    _activeDirectory,
                    operationPerformer,
                    new DeferredEntityRequester<string>(() => new StringRequester(_resourceProvider.GetString_Profiles_CreateProfileCaption(), _dataEditDialogPresenter, profileNameRequesterFactory)),
                    new DeferredEntityRequester<string>(() => new StringRequester(_resourceProvider.GetString_Profiles_RenameProfileCaption(), _dataEditDialogPresenter, profileNameRequesterFactory)),
                    new AddEntitiesToProfileWizard(_activeDirectoryConfiguration, _dialogPresenter, _helpExecuter, _helpPresenter, _resourceProvider, operationPerformer, _uiThread, new ComponentLogger<NavigationWindowViewModelEvents>(_logger)),
                    _confirmationRequester,
                    _jobExecuter,
                    _uiThread,
                    _resourceProvider,
                    _objectCreator,
                    _dialogPresenter,
                    new DefaultNameGenerator(_resourceProvider.GetString_Profiles_NewProfileDefaultName()),
                    _activeDirectory,
                    false);
                // Every change to the profile list rebuilds the profile nodes, reloads the list
                // pane if it is selected and sets profilesListed; only the first Set affects the
                // wait below.
                _profileManager.ProfileListModified += () =>
                {
                    _profileListNode.Rebuild(_profileManager.Profiles);
                    ReloadShownPane(_profileListNode);
                    profilesListed.Set();
                };
                _profileManager.ProfileModified += ReloadProfileNode;
            });
            var profileList = new ProfileListViewModel(_profileManager, _profileListNode, _profileListNode, _activeDirectory.CreateUserRoles(), _activeDirectory);
            SetUpPane(_profileListNode, profileList, () => _activeDirectoryLoader.Load(profileList), () => _activeDirectoryLoader.Save(profileList));
            // The wait happens only when Active Directory is reachable and lasts at most 30
            // seconds. On timeout the result of Wait is ignored and the node is returned with
            // whatever profiles have been listed so far.
            if (_profileManager.IsActiveDirectoryAccessible)
            {
                profilesListed.Wait(SingleServerRequestTimeout);
            }
            return _profileListNode;
        }

        private ResultPaneNode CreateProfileNode(IProfileSettings profile)
        {
            var profileNode = CreateNode(profile.DisplayName, MmcIcons.Profile);
            var serverStates = new ServerStatesListViewModel(profile.Name, _profileManager, _profileListNode, _resourceProvider, _uiThread, _timeProvider, _providerFactory, profileNode,
                _asyncBatchRemoteOperationsPerformer, AntivirusBasesObsolescenceThreshold, AntispamBasesObsolescenceThreshold, _consoleLogger);
            // The Tag holds serverStates, which the ProfileNodeRemoved handler disposes.
            profileNode.Tag = serverStates;
            // The profile pane only loads; its save action does nothing.
            SetUpPane(profileNode, null, () => _activeDirectoryLoader.Load(serverStates), Actions.DoNothing);

            // The servers node must be the first child. ReloadProfileNode and FindServerNode read
            // it as Children[0], and ProfileNodes below adds the other children after it.
            var serversNode = AddNode(profileNode, _resourceProvider.GetString_Profile_ServersNodeName(), MmcIcons.Servers);
            var serverList = new ServerListViewModel(_resourceProvider, _profileManager, _profileListNode, serversNode, profile.Name, _activeDirectory.CreateUserRoles(profile).IsProductAdministrator);
            SetUpPane(serversNode, serverList, () => _activeDirectoryLoader.Load(serverList), Actions.DoNothing);
            AddDagNodes(serversNode, profile);
            var configuration = new ProfileScopedConfiguration(_activeDirectoryConfiguration, _objectCreator, profile.Name);
            // The first member's FQDN becomes the ProfileNodes name, which the scan tasks use to
            // get a provider. With no member, the profile name is used instead.
            var member = profile.Members(_activeDirectoryConfiguration.Load<IServerProductInstallationList3>()).FirstOrDefault();
            // ProfileNodes has no Notifications node and loads through a configuration scoped to
            // the profile rather than a remote server.
            var profileNodes = new ProfileNodes(profile, member == null ? profile.Name : member.ServerFqdn, configuration, new BatchLoader(configuration, _uiThread), profileNode, _resourceProvider, _profileListNode);
            AddProtectionPanes(profileNodes);
            AddProfileBackupPanes(profileNodes);
            AddProfileReportsAndUpdatesPanes(profileNodes);
            AddProfileLicensingAndSettingsPanes(profileNodes);
            return profileNode;
        }

        private void AddDagNodes(ScopeNode serversNode, IProfileSettings profile)
        {
            var installations = _activeDirectoryConfiguration.Load<IServerProductInstallationList3>();
            // A member gets a DAG node when its identity matches no known server installation but
            // does have DAG cluster members. For example, a member whose identity is a DAG listing
            // two servers yields one node named after that identity.
            foreach (var member in profile.Members.Where(member => installations.GetServerByIdentifier(member.ServerIdentity).IsUnknown() && installations.GetDagClusterMembers(member.ServerIdentity).Any()))
            {
                var dagNode = AddNode(serversNode, member.ServerIdentity, MmcIcons.Servers);
                var dagMembers = new DagMemberListViewModel(member.ServerIdentity, _profileListNode, dagNode, _resourceProvider);
                SetUpPane(dagNode, dagMembers, () => _activeDirectoryLoader.Load(dagMembers), Actions.DoNothing);
            }
        }

        private void ReloadProfileNode(IProfileSettings profile)
        {
            ScopeNode profileNode;
            if (!_profileListNode.TryFindProfileNode(profile.Name, out profileNode))
            {
                return;
            }
            // Children[0] is the servers node added first in CreateProfileNode.
            var serversNode = profileNode.Children[0];
            // All DAG nodes are dropped and rebuilt from the profile as the manager now holds it,
            // looked up by name rather than taken from the argument.
            serversNode.Children.Clear();
            AddDagNodes(serversNode, _profileManager.Profiles.GetProfileByName(profile.Name));
            ReloadShownPane((ResultPaneNode)profileNode);
            ReloadShownPane((ResultPaneNode)serversNode);
        }

        private void ReloadShownPane(ResultPaneNode node)
        {
            // Only the selected node is reloaded at once; other panes see the change on their next
            // load or periodic refresh.
            if (SelectedNode == node)
            {
                node.LoadCommand.Execute(null);
            }
        }

        private ScopeNode FindServerNode(string serverIdentity)
        {
            var installation = _activeDirectoryConfiguration.Load<IServerProductInstallationList3>().GetServerByIdentifier(serverIdentity);
            // A node matches when its display name equals, ignoring case, the requested identity
            // or the installation's identifier, FQDN or first FQDN label. For host1.domain.local
            // that label is host1. A null FQDN leaves null entries, which match no name.
            Func<ScopeNode, bool> named = node => new[] { serverIdentity, installation.ServerIdentifier, installation.ServerFqdn, installation.ServerFqdn?.Split('.')[0] }.Contains(node.DisplayName, StringComparer.OrdinalIgnoreCase);
            // Top-level server nodes are searched first, skipping the profile list. After them
            // come the DAG nodes under each profile's servers node.
            var serverNode = RootNode.Children.FirstOrDefault(node => !(node is ProfileListNode) && named(node)) ??
                             _profileListNode.Children.SelectMany(profileNode => profileNode.Children[0].Children).FirstOrDefault(named);
            if (serverNode == null)
            {
                // With no match, a new server node is built. AddServerNode appends it to
                // RootNode.Children last, so the last child is the new node.
                AddServerNode(serverIdentity);
                serverNode = RootNode.Children[RootNode.Children.Count - 1];
            }
            return serverNode;
        }

        protected override void OnLoadCustomData(string[] data)
        {
            // Each saved server name is handed to the ConnectionManager, whose ConnectionAdding
            // and ConnectionAdded events are wired in OnInitialize.
            foreach (var serverName in data)
            {
                _connectionManager.AddConnection(serverName);
            }
        }

        protected override void OnShutdown()
        {
            _testFacadeHosts.ForEach(host => host.Close());
            _delayedJobExecuter.Dispose();
            _uiThread.Dispose();
            _logger.Dispose();
        }

        private void AddServerNode(string serverName)
        {
            _verboseLogger.Write(() => "Connected to " + serverName);
            var subsetUpdateNotifier = new SubsetUpdateNotifier();
            // Each server has its own SubsetUpdateNotifier, shared by its configuration manager
            // and its periodic reloader, so updates reach only this server's panes.
            var configuration = _configurationManagerFactory.GetConfigurationManager(_providerFactory.GetProvider(serverName).GetService<ISettingsService>(), subsetUpdateNotifier);
            var loader = new BatchLoader(configuration, _uiThread);

            var serverNode = CreateNode(serverName, MmcIcons.Server);
            var server = new ServerNodes(serverName, configuration, loader, serverNode, _resourceProvider, _profileListNode);
            var dashboard = CreateDashboard(server);
            // These view models serve both as the pane's load and save set and as the Tag that
            // ReloadPanes checks.
            var viewModels = new object[] { server.Features, server.ProfileCentralization, dashboard };
            serverNode.Tag = viewModels;
            // Load fills each view model in turn and then the dashboard's own data; save writes
            // the three view models back in one call.
            SetUpPane(serverNode, dashboard, () => { Array.ForEach(viewModels, loader.Load); dashboard.DashboardDataLoader.Load(); }, () => loader.Save(viewModels));
            // Every property change on the centralization view model recomputes the locked icons.
            server.ProfileCentralization.PropertyChanged += (sender, args) => SetLockedIcons(server);
            AddProtectionPanes(server);
            AddBackupPanes(server);
            AddReportsAndUpdatesPanes(server);
            AddLicensingNotificationsAndSettingsPanes(server);
            new ConfigurationViewModels.MmcSubsetsPeriodicReloader(subsetUpdateNotifier, _delayedJobExecuter);
            // On an update, ReloadPanes walks this server's node tree from the top and reloads
            // each pane whose targets use the updated subset type.
            subsetUpdateNotifier.SubsetUpdated += subsetType => ReloadPanes(serverNode, loader, subsetType);
            // Added last, after all panes are set up, which FindServerNode relies on when it takes
            // the last root child.
            RootNode.Children.Add(serverNode);
        }

        /// <summary>
        /// Under C# rules, a partial method with no implementing declaration is removed together
        /// with all calls to it. AddProtectionPanes is implemented in
        /// SecurityForExchangeSnapIn.Protection.cs.
        /// </summary>
        partial void AddProtectionPanes(ServerNodes server);

        partial void AddBackupPanes(ServerNodes server);

        partial void AddReportsAndUpdatesPanes(ServerNodes server);

        partial void AddLicensingNotificationsAndSettingsPanes(ServerNodes server);

        partial void AddProfileBackupPanes(ProfileNodes profile);

        partial void AddProfileReportsAndUpdatesPanes(ProfileNodes profile);

        partial void AddProfileLicensingAndSettingsPanes(ProfileNodes profile);

        private static ResultPaneNode CreateNode(string displayName, int icon)
        {
            return new ResultPaneNode { DisplayName = displayName, ImageIndex = icon, SelectedImageIndex = icon };
        }

        private static ResultPaneNode AddNode(ScopeNode parent, string displayName, int icon)
        {
            var node = CreateNode(displayName, icon);
            parent.Children.Add(node);
            return node;
        }

        private static void SetLockedIcons(ServerNodes server)
        {
            // Locked means the centralization state is AlreadyUsedAsService, and then four nodes
            // switch to their locked icons. Notifications is not null here, because only
            // AddServerNode subscribes this method, and its ServerNodes keep withNotifications
            // true.
            var isLocked = server.ProfileCentralization.ProfileEnvironment.State == ProfileCentralizationState.AlreadyUsedAsService;
            SetIcon(server.Protection, isLocked ? MmcIcons.ServerProtectionLocked : MmcIcons.ServerProtection);
            SetIcon(server.Licensing, isLocked ? MmcIcons.LicensingLocked : MmcIcons.Licensing);
            SetIcon(server.Notifications, isLocked ? MmcIcons.NotificationsLocked : MmcIcons.Notifications);
            SetIcon(server.Settings, isLocked ? MmcIcons.SettingsLocked : MmcIcons.Settings);
        }

        private static void SetIcon(ResultPaneNode node, int icon)
        {
            node.ImageIndex = icon;
            node.SelectedImageIndex = icon;
        }

        /// <summary>
        /// Adds the fixed child nodes under a server or profile node in display order: Protection,
        /// Backup, Reports, Updates with its antivirus and antispam children, Licensing, the
        /// optional Notifications, and Settings.
        /// </summary>
        private class ChildNodes
        {
            public ChildNodes(ScopeNode node, IResourceProvider resourceProvider, ScopeNode profilesNode, bool withNotifications)
            {
                Protection = AddNode(node, resourceProvider.GetString_Nodes_ServerProtection(), MmcIcons.ServerProtection);
                Backup = AddNode(node, resourceProvider.GetString_Nodes_Backup(), MmcIcons.Quarantine);
                Reports = AddNode(node, resourceProvider.GetString_Nodes_Reports(), MmcIcons.Reports);
                Updates = AddNode(node, resourceProvider.GetString_Nodes_Updates(), MmcIcons.UpdaterSettings);
                AntivirusUpdates = AddNode(Updates, resourceProvider.GetString_Nodes_AntivirusUpdates(), MmcIcons.UpdateAv);
                AntispamUpdates = AddNode(Updates, resourceProvider.GetString_Nodes_AntispamUpdates(), MmcIcons.UpdateAs);
                Licensing = AddNode(node, resourceProvider.GetString_Nodes_Licensing(), MmcIcons.Licensing);
                // Null when withNotifications is false, as it is for ProfileNodes.
                Notifications = withNotifications ? AddNode(node, resourceProvider.GetString_Nodes_Notifications(), MmcIcons.Notifications) : null;
                Settings = AddNode(node, resourceProvider.GetString_Nodes_Settings(), MmcIcons.Settings);
                // Navigation targets these nodes and the profile list, for example the KSN
                // settings navigation rooted at Protection.
                Navigation = new ResultPaneNavigationManagerFactory(Licensing, AntivirusUpdates, AntispamUpdates, Protection, Settings, profilesNode);
            }

            public ResultPaneNode Protection { get; private set; }

            public ResultPaneNode Backup { get; private set; }

            public ResultPaneNode Reports { get; private set; }

            public ResultPaneNode Updates { get; private set; }

            public ResultPaneNode AntivirusUpdates { get; private set; }

            public ResultPaneNode AntispamUpdates { get; private set; }

            public ResultPaneNode Licensing { get; private set; }

            public ResultPaneNode Notifications { get; private set; }

            public ResultPaneNode Settings { get; private set; }

            public IResultPaneNavigationManagerFactory Navigation { get; private set; }
        }

        private class ServerNodes : ChildNodes
        {
            public ServerNodes(string name, IConfigurationManager configuration, BatchLoader loader, ResultPaneNode node, IResourceProvider resourceProvider, ScopeNode profilesNode, bool withNotifications = true)
                : base(node, resourceProvider, profilesNode, withNotifications)
            {
                Name = name;
                Configuration = configuration;
                Loader = loader;
                Node = node;
            }

            /// <summary>
            /// Server name used to obtain a remote provider, for example by the scan task operators
            /// in the protection part.
            /// </summary>
            public string Name { get; private set; }

            public IConfigurationManager Configuration { get; private set; }

            public BatchLoader Loader { get; private set; }

            public ResultPaneNode Node { get; private set; }

            /// <summary>
            /// Created with the node, so each server or profile node has its own features and
            /// centralization view models.
            /// </summary>
            public FeaturesViewModel Features { get; } = new FeaturesViewModel();

            public ConfigurationViewModels.ProfileCentralizationViewModel ProfileCentralization { get; } = new ConfigurationViewModels.ProfileCentralizationViewModel();
        }

        /// <summary>
        /// Profile variant: it has no Notifications node, and Name holds the chosen member server
        /// or the profile name.
        /// </summary>
        private sealed class ProfileNodes : ServerNodes
        {
            public ProfileNodes(IProfileSettings profile, string serverName, IConfigurationManager configuration, BatchLoader loader, ResultPaneNode node, IResourceProvider resourceProvider, ScopeNode profilesNode)
                : base(serverName, configuration, loader, node, resourceProvider, profilesNode, false)
            {
                Profile = profile;
            }

            public IProfileSettings Profile { get; private set; }
        }

        private void ReloadPanes(ScopeNode node, BatchLoader loader, Type subsetType)
        {
            var paneNode = node as ResultPaneNode;
            var targets = node.Tag as object[];
            // A pane reloads only if its Tag is an object[] with at least one target that the
            // loader reads for subsetType. A node with any other Tag is skipped, but its children
            // are still walked.
            if (paneNode != null && targets != null && Array.Exists(targets, target => loader.Loads(target, subsetType)))
            {
                paneNode.LoadCommand.Execute(null);
            }
            // Recursion reaches nested nodes, such as the antivirus and antispam updates under
            // Updates.
            foreach (var child in node.Children)
            {
                ReloadPanes(child, loader, subsetType);
            }
        }

        /// <summary>
        /// Returns the refreshing manager; the callers in this class ignore it.
        /// </summary>
        private IResultPaneRefreshingManager SetUpPane(ResultPaneNode node, object paneViewModel, System.Action load, System.Action save)
        {
            node.PaneViewModel = paneViewModel;
            var errorPresenter = new ViewModelBasedErrorPresenter(_errorFilter);
            // Load runs on the job executer, and errors go to errorPresenter, which also backs the
            // error pane and the save command.
            var loadCommand = new AsyncCommandExecuterWithAwaiter(_uiThread, new CommandSkeleton(load), _jobExecuter, errorPresenter);
            var refreshingManager = new ResultPaneRefreshingManager(node, () => loadCommand);
            refreshingManager.Initialize();
            // Each pane refreshes itself every PaneRefreshPeriod, which is one minute, and
            // failures show on its error pane.
            new PaneRefresher(refreshingManager, new PeriodicTriggerer(node, _uiThread, _delayedJobExecuter)).SetupAutomaticPageRefreshWithErrorIndication(PaneRefreshPeriod);
            node.ErrorPaneViewModel = new RefreshingErrorPaneViewModel(errorPresenter, refreshingManager);
            node.LoadCommand = loadCommand;
            node.SaveCommand = new AsyncSaveCommand(new AsyncCommandExecuterWithAwaiter(_uiThread, new CommandSkeleton(save), _jobExecuter, errorPresenter), node);
            // The view is built on demand; SetUpProtectionPane wraps this factory so that its pane
            // view model is created first.
            node.ViewFactory = () => PaneViews.Create(node, new ComponentLogger<Controls.ContentPanePresenterEvents>(_logger));
            return refreshingManager;
        }

        private static class PaneViews
        {
            public static object Create(ResultPaneNode node, IComponentLogger<Controls.ContentPanePresenterEvents> logger)
            {
                // The content comes from a lambda that reads node.PaneViewModel when it is called,
                // so a view model assigned after this factory was installed is still shown.
                return new Controls.EventHandlingContentPanePresenter(logger, node.DisplayName, () => new System.Windows.Controls.ContentControl { Content = node.PaneViewModel },
                    node.LoadCommand, node.LoadCommand, node.SaveCommand, node) { ErrorPane = node.ErrorPaneViewModel, Resources = new PaneTemplates() };
            }
        }

        /// <summary>
        /// Creates a new requester on every Request, so the caption and the requester are built
        /// only when a name is actually asked for.
        /// </summary>
        private sealed class DeferredEntityRequester<T> : IEntityRequester<T>
        {
            private readonly Func<IEntityRequester<T>> _createRequester;

            public DeferredEntityRequester(Func<IEntityRequester<T>> createRequester)
            {
                _createRequester = createRequester;
            }

            public void Request(Action<T> entityProvidedContinuation, T proposedEntityObject = default(T))
            {
                _createRequester().Request(entityProvidedContinuation, proposedEntityObject);
            }
        }
    }
}
