/*
 * Keeps the profile dashboard's list of per-server rows and refreshes their states from the
 * servers. When batch loading finishes, a reload is posted to the dispatcher context. The reload
 * looks up the profile by name, builds a row for every member installation sorted by server name,
 * replaces the collection contents and starts fetching. Fetching releases the previous batch, puts
 * each row into its waiting state and hands all rows to the asynchronous batch performer as
 * operations. The pending batch handle is the only state shared between reloads, and disposing the
 * list releases it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Services;
using Enterprise.Common.Threading;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Microsoft.ManagementConsole;
using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList;
using Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel;
using Ui.Mmc.Implementation.Utils;
using Common.Services;
using Common.Dashboard;
using Configuration.SecurityForExchange.Profiles;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public sealed class ServerStatesListViewModel : IBatchLoadable, IDisposable
    {
        private readonly string _profileName;
        private readonly IProfileManager _profileManager;
        private readonly IServerListNavigator _serverListNavigator;
        private readonly IResourceProvider _resourceProvider;
        private readonly ISynchronizationContext _dispatcherContext;
        private readonly ICurrentTimeProvider _currentTimeProvider;
        private readonly IProviderFactory _remoteServiceProviderFactory;
        private readonly IMmcControlHost _mmcControlHost;
        private readonly IAsyncBatchRemoteOperationsPerformer _asyncBatchRemoteOperationsPerformer;
        private readonly TimeSpan _antivirusBaseObsolescenceThreshold;
        private readonly TimeSpan _antispamBaseObsolescenceThreshold;
        private readonly IComponentLogger _logger;
        /// <summary>
        /// Starts as Disposable.Empty so the first reload and an early Dispose can release it
        /// without a null check.
        /// </summary>
        private IDisposable _pendingServerUpdateStatusFetchingRequests = Disposable.Empty;

        public ServerStatesListViewModel(string profileName, IProfileManager profileManager,
            IServerListNavigator serverListNavigator, IResourceProvider resourceProvider, ISynchronizationContext dispatcherContext, ICurrentTimeProvider currentTimeProvider, IProviderFactory remoteServiceProviderFactory, IMmcControlHost mmcControlHost, IAsyncBatchRemoteOperationsPerformer asyncBatchRemoteOperationsPerformer, TimeSpan antivirusBaseObsolescenceThreshold, TimeSpan antispamBaseObsolescenceThreshold, IComponentLogger logger)
        {
            _profileName = profileName;
            _profileManager = profileManager;
            _serverListNavigator = serverListNavigator;
            _resourceProvider = resourceProvider;
            _dispatcherContext = dispatcherContext;
            _currentTimeProvider = currentTimeProvider;
            _remoteServiceProviderFactory = remoteServiceProviderFactory;
            _mmcControlHost = mmcControlHost;
            _asyncBatchRemoteOperationsPerformer = asyncBatchRemoteOperationsPerformer;
            _antivirusBaseObsolescenceThreshold = antivirusBaseObsolescenceThreshold;
            _antispamBaseObsolescenceThreshold = antispamBaseObsolescenceThreshold;
            _logger = logger;
            ServerStateList = new ObservableCollection<ServerStateViewModel>();
        }

        public ObservableCollection<ServerStateViewModel> ServerStateList { get; private set; }
        /// <summary>
        /// Read when the posted reload resolves the profile's members, so it should hold the
        /// installation list by the time that reload runs.
        /// </summary>
        public global::Configuration.SecurityForExchange.ExchangeServer.IServerProductInstallationList3 ServerProductInstallationList { get; set; }

        public void OnStartBatchLoading()
        {
        }

        public void OnBatchLoaded()
        {
            // Posted rather than run inline, so the profile lookup and the collection replacement
            // happen on the dispatcher context instead of the caller's thread.
            _dispatcherContext.Post(ReloadServerStateList);
        }

        public void Dispose()
        {
            // Releases only the pending batch; the rows stay in the collection.
            _pendingServerUpdateStatusFetchingRequests.Dispose();
        }

        private void ReloadServerStateList()
        {
            _profileManager.Profiles.TryGetProfileByName(_profileName,
                profileSettings =>
                    {
                        // The query is lazy: rows and their remote providers are created when
                        // ReplaceContentWithRange enumerates it. Example: members named EX2 and
                        // EX1 end up in the order EX1, EX2.
                        var orderedServerStateViewModels = profileSettings.Members(ServerProductInstallationList)
                            .Select(CreateServerState)
                            .OrderBy(server => server.ServerName);

                        ServerStateList.ReplaceContentWithRange(orderedServerStateViewModels);

                        // Started after the replacement so the batch targets the new rows.
                        InitiateServerUpdaterStatusFetching();
                    });
        }

        private ServerStateViewModel CreateServerState(global::Configuration.SecurityForExchange.ExchangeServer.IServerProductInstallation3 serverInstallation)
        {
            // Each row gets its own dashboard data provider, resolved once here from the server's
            // FQDN.
            return new ServerStateViewModel(
                serverInstallation,
                new CommandSkeleton(
                    () =>
                        {
                            ScopeNode serverNode;
                            // Selects the server's node in the console tree by FQDN; when no node
                            // is found, the command does nothing.
                            if (_serverListNavigator.TryFindServerNode(serverInstallation.ServerFqdn, out serverNode))
                            {
                                _mmcControlHost.SelectNode(serverNode);
                            }
                        }),
                _remoteServiceProviderFactory.GetProvider(serverInstallation.ServerFqdn).GetService<IDashboardDataProvider>(),
                _resourceProvider,
                _currentTimeProvider,
                _antivirusBaseObsolescenceThreshold,
                _antispamBaseObsolescenceThreshold,
                _logger);
        }

        private void InitiateServerUpdaterStatusFetching()
        {
            // Releases the previous batch first so at most one batch handle is held; otherwise an
            // earlier batch would never be disposed.
            _pendingServerUpdateStatusFetchingRequests.Dispose();

            // Placeholders are set before the batch starts, so every row shows its waiting state
            // until its result or error arrives.
            ServerStateList.ForEach(serverState => serverState.WaitingToInitiateRequest());

            _pendingServerUpdateStatusFetchingRequests = _asyncBatchRemoteOperationsPerformer.StartBatchRemoteOperations(
                ServerStateList.Select(serverState => serverState as IAsyncOperation<DashboardBriefData>));
        }
    }
}
