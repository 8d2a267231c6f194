/*
 * Holds one server's row on the profile dashboard: six component state view models plus the
 * product version, each property raising a change notification when set. The row acts as an
 * asynchronous operation in three steps. WaitingToInitiateRequest shows placeholder states, and
 * GetResult fetches brief dashboard data from the server's own data provider. The outcome goes
 * either to OnResultReady, which builds a state view model per component from the data, or to
 * OnResultRetrievingError, which logs and marks every component as failed. The server's roles,
 * read once at construction, decide which components apply.
 */
using System;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;
using Ui.Mmc.Implementation.Utils;
using Configuration.SecurityForExchange.ExchangeServer;
using Common.Dashboard;
using System.Linq.Expressions;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public sealed class ServerStateViewModel : ViewModelBase, IAsyncOperation<DashboardBriefData>
    {
        private readonly IResourceProvider _resourceProvider;
        private readonly IDashboardDataProvider _dashboardDataProvider;
        private readonly ICurrentTimeProvider _currentTimeProvider;
        /// <summary>
        /// Maximum age of antivirus bases before the update component reports them as stale; the
        /// antispam threshold below plays the same part for every other database type.
        /// </summary>
        private readonly TimeSpan _antivirusBaseObsolescenceThreshold;
        private readonly TimeSpan _antispamBaseObsolescenceThreshold;
        /// <summary>
        /// Captured once from the installation; its hub and mailbox flags choose which component
        /// states are shown and which become NotApplicable.
        /// </summary>
        private readonly global::Configuration.SecurityForExchange.IRenviliaDeploymentInformation _serverDeploymentInformation;
        private ComponentStateViewModel _antispamProtectionStateDescriptorProvider;
        private ComponentStateViewModel _updateComponentStateDescriptorProvider;
        private ComponentStateViewModel _licenseComponentStateDescriptorProvider;
        private ComponentStateViewModel _antivirusProtectionStateDescriptorProvider;
        private ComponentStateViewModel _attachmentFilteringStateDescriptorProvider;
        private ComponentStateViewModel _sqlDatabaseStateDescriptorProvider;
        private string _productVersion;
        private readonly IComponentLogger _logger;

        public ServerStateViewModel(IServerProductInstallation3 serverInstallation, ICommand selectServerNodeCommand,
            IDashboardDataProvider dashboardDataProvider,
            IResourceProvider resourceProvider,
            ICurrentTimeProvider currentTimeProvider,
            TimeSpan antivirusBaseObsolescenceThreshold, TimeSpan antispamBaseObsolescenceThreshold,
            IComponentLogger logger)
        {
            _dashboardDataProvider = dashboardDataProvider;
            _serverDeploymentInformation = serverInstallation.DeploymentInformation;
            // The display name is also the sort key of the server list and the name written into
            // error logs.
            ServerName = serverInstallation.DisplayName();
            SelectServerNodeCommand = selectServerNodeCommand;
            _resourceProvider = resourceProvider;
            _currentTimeProvider = currentTimeProvider;
            _antivirusBaseObsolescenceThreshold = antivirusBaseObsolescenceThreshold;
            _antispamBaseObsolescenceThreshold = antispamBaseObsolescenceThreshold;
            _logger = logger;
        }

        public string ServerName { get; private set; }
        public ICommand SelectServerNodeCommand { get; private set; }

        /// <summary>
        /// Every component property is set privately, only by the three operation callbacks. Each
        /// set raises a notification even when the same instance is assigned again.
        /// </summary>
        public ComponentStateViewModel UpdateComponentStateDescriptorProvider
        {
            get { return _updateComponentStateDescriptorProvider; }
            private set
            {
                _updateComponentStateDescriptorProvider = value;
                InvokePropertyChanged(() => UpdateComponentStateDescriptorProvider);
            }
        }

        public ComponentStateViewModel LicenseComponentStateDescriptorProvider
        {
            get { return _licenseComponentStateDescriptorProvider; }
            private set
            {
                _licenseComponentStateDescriptorProvider = value;
                InvokePropertyChanged(() => LicenseComponentStateDescriptorProvider);
            }
        }

        public ComponentStateViewModel AntivirusProtectionStateDescriptorProvider
        {
            get { return _antivirusProtectionStateDescriptorProvider; }
            private set
            {
                _antivirusProtectionStateDescriptorProvider = value;
                InvokePropertyChanged(() => AntivirusProtectionStateDescriptorProvider);
            }
        }

        public ComponentStateViewModel AttachmentFilteringStateDescriptorProvider
        {
            get { return _attachmentFilteringStateDescriptorProvider; }
            private set
            {
                _attachmentFilteringStateDescriptorProvider = value;
                InvokePropertyChanged(() => AttachmentFilteringStateDescriptorProvider);
            }
        }

        public ComponentStateViewModel AntispamProtectionStateDescriptorProvider
        {
            get { return _antispamProtectionStateDescriptorProvider; }
            private set
            {
                _antispamProtectionStateDescriptorProvider = value;
                InvokePropertyChanged(() => AntispamProtectionStateDescriptorProvider);
            }
        }

        public ComponentStateViewModel SqlDatabaseStateDescriptorProvider
        {
            get { return _sqlDatabaseStateDescriptorProvider; }
            private set
            {
                _sqlDatabaseStateDescriptorProvider = value;
                InvokePropertyChanged(() => SqlDatabaseStateDescriptorProvider);
            }
        }

        /// <summary>
        /// The setter is public, but within this class only OnResultReady assigns it; the
        /// placeholder and error paths leave the previous version in place.
        /// </summary>
        public string ProductVersion
        {
            get { return _productVersion; }
            set
            {
                _productVersion = value; 
                InvokePropertyChanged(() => ProductVersion);
            }
        }

        /// <summary>
        /// Resets all six components to Undefined before a fetch; only the update component carries
        /// the getting-data text, and the others show an empty description.
        /// </summary>
        public void WaitingToInitiateRequest()
        {
            UpdateComponentStateDescriptorProvider =
                new UndefinedComponentStateViewModel(
                    _resourceProvider.GetString_ProfileDashboard_GettingComponentData()).ComponentStateViewModel;
            LicenseComponentStateDescriptorProvider = new UndefinedComponentStateViewModel().ComponentStateViewModel;
            AntispamProtectionStateDescriptorProvider = new UndefinedComponentStateViewModel().ComponentStateViewModel;
            AntivirusProtectionStateDescriptorProvider = new UndefinedComponentStateViewModel().ComponentStateViewModel;
            AttachmentFilteringStateDescriptorProvider = new UndefinedComponentStateViewModel().ComponentStateViewModel;
            SqlDatabaseStateDescriptorProvider = new UndefinedComponentStateViewModel().ComponentStateViewModel;
        }

        public DashboardBriefData GetResult()
        {
            // Reads nothing but the provider and changes no view-model state; all display updates
            // happen in the two result callbacks.
            return _dashboardDataProvider.ProvideBriefData(false);
        }

        public void OnResultReady(DashboardBriefData result)
        {
            // The update component merges every database update status into one state, judged
            // against the two age thresholds.
            UpdateComponentStateDescriptorProvider =
                new UpdateComponentStateDescriptorProvider(_currentTimeProvider, _resourceProvider, _antivirusBaseObsolescenceThreshold, _antispamBaseObsolescenceThreshold,
                    result.DatabaseUpdateStatuses).ComponentStateViewModel;
            LicenseComponentStateDescriptorProvider =
                new LicenseStateDescriptionProvider(result.BaseLicensingDetails, _resourceProvider)
                    .ComponentStateViewModel;
            // Antispam applies only on a hub server; elsewhere the reported state is ignored and
            // NotApplicable is shown. Example: a mailbox-only server shows NotApplicable for
            // antispam and attachment filtering.
            AntispamProtectionStateDescriptorProvider =
                new SimpleStateDescriptorProvider(_resourceProvider,
                    _serverDeploymentInformation.IsHub ? result.DeploymentDetails.Antispam.State : ProductComponentState.NotApplicable)
                    .ComponentStateViewModel;
            // Antivirus combines two independent states: transport scanning counts only on a hub
            // and mailbox scanning only on a mailbox server, so a server with both roles passes
            // both real states.
            AntivirusProtectionStateDescriptorProvider =
                new AntivirusProtectionStateDescriptorProvider(_resourceProvider,
                    _serverDeploymentInformation.IsHub ? result.DeploymentDetails.TransportAntivirus.State : ProductComponentState.NotApplicable,
                    _serverDeploymentInformation.IsMailbox ? result.DeploymentDetails.MailboxAntivirus.State : ProductComponentState.NotApplicable)
                    .ComponentStateViewModel;
            AttachmentFilteringStateDescriptorProvider =
                new SimpleStateDescriptorProvider(_resourceProvider,
                     _serverDeploymentInformation.IsHub ? result.DeploymentDetails.AttachmentFiltering.State : ProductComponentState.NotApplicable)
                    .ComponentStateViewModel;
            // The SQL database state is taken as reported, regardless of server role.
            SqlDatabaseStateDescriptorProvider =
                new SqlDatabaseStateDescriptionProvider(_resourceProvider, result.DeploymentDetails.SqlServer.State)
                    .ComponentStateViewModel;
            ProductVersion = result.DeploymentDetails.ProductVersion;
        }

        public void OnResultRetrievingError(Exception exception)
        {
            // The server name goes into the log message so failures from several servers in one
            // batch can be told apart.
            _logger.WriteException(string.Format("An error occurred in attempt to retrieve server state. Server name - {0}", ServerName), exception); 
            // Only the update component carries the server-unavailable text. The other five use
            // the parameterless error state, and ProductVersion keeps its previous value.
            UpdateComponentStateDescriptorProvider =
                new ErrorComponentStateViewModel(_resourceProvider.GetString_ProfileDashboard_ServerIsUnavailable())
                    .ComponentStateViewModel;
            LicenseComponentStateDescriptorProvider = new ErrorComponentStateViewModel().ComponentStateViewModel;
            AntispamProtectionStateDescriptorProvider = new ErrorComponentStateViewModel().ComponentStateViewModel;
            AntivirusProtectionStateDescriptorProvider = new ErrorComponentStateViewModel().ComponentStateViewModel;
            AttachmentFilteringStateDescriptorProvider = new ErrorComponentStateViewModel().ComponentStateViewModel;
            SqlDatabaseStateDescriptorProvider = new ErrorComponentStateViewModel().ComponentStateViewModel;
        }
    }
}
