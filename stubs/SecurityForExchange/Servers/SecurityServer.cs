// Stand-in for the product's service on one mail server: keeps the server's subsets in memory and answers the console's services.
using System;
using System.Collections.Generic;
using System.Linq;
using ClusterAwareness.Interfaces;
using Common.Configuration.BigListStorage;
using Common.Dashboard;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Antispam.Engine;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.GlobalStorage;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.Updates;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Storage;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Configuration.Transport;

namespace SecurityForExchange.Servers
{
    public partial class SecurityServer : ISettingsService, IDashboardDataProvider
    {
        public static readonly string[] AllComponents = { "Antispam", "Antivirus", "AntivirusEws", "AntivirusTransport" };

        private readonly Dictionary<Type, object> _subsets = new Dictionary<Type, object>();
        private readonly Dictionary<string, ProductComponentStateWithDescription> _componentStates = new Dictionary<string, ProductComponentStateWithDescription>();
        private readonly Dictionary<DatabaseType, DatabaseUpdateStatus> _bases = new Dictionary<DatabaseType, DatabaseUpdateStatus>();
        private readonly SubsetObjectCreator _creator = new SubsetObjectCreator();
        private readonly XmlSubsetSerializerProvider _serializer;
        private readonly IDefaultSubsetProvider _defaults;

        public SecurityServer(string name, IDefaultSubsetProvider defaults, params string[] components)
        {
            Name = name;
            _defaults = defaults;
            Licensing = new LicensingService(this);
            _serializer = new XmlSubsetSerializerProvider(_creator);
            var deployment = _creator.CreateObject<IRenviliaDeploymentInformation>();
            foreach (var componentId in components)
            {
                var component = _creator.CreateObject<IComponentInformation>();
                component.ComponentId = componentId;
                deployment.Components.Add(component);
            }
            deployment.IsHub = components.Any(component => component == "AntivirusTransport" || component == "Antispam");
            deployment.IsMailbox = components.Contains("AntivirusEws");
            _subsets[typeof(IRenviliaDeploymentInformation)] = deployment;
            SetBases(new DatabaseUpdateStatus(DatabaseType.Antivirus, true, false, null));
            SetBases(new DatabaseUpdateStatus(DatabaseType.Antispam, true, false, null));
        }

        public string Name { get; private set; }

        public ClusterType ClusterType { get; set; }

        public string ClusterName { get; set; }

        public string ProductVersion { get; set; } = typeof(SecurityServer).Assembly.GetName().Version.ToString();

        public LicensingService Licensing { get; }

        public bool IsWatchdogServiceAccountInWatchdogGroup { get; set; } = true;

        public T GetService<T>()
        {
            if (typeof(T) == typeof(ISettingsService) || typeof(T) == typeof(IDashboardDataProvider) ||
                typeof(T) == typeof(Common.Statistics.IReportGenerator) || typeof(T) == typeof(Common.Statistics.IReportBrowser) || typeof(T) == typeof(Common.Statistics.IReportGenerationTaskRunner) ||
                typeof(T) == typeof(Enterprise.Ui.Mmc.Presentation.TaskManaging.IRemoteTaskManager) || typeof(T) == typeof(Common.Emailing.IExchangeWebServiceTester) ||
                typeof(T) == typeof(IBigListSubsetModifier<IAntispamBlacklistItem>) || typeof(T) == typeof(IBigListSubsetModifier<IAntispamWhitelistItem>))
            {
                return (T)(object)this;
            }
            if (typeof(T) == typeof(Enterprise.Common.Licensing.ILicensingProvider))
            {
                return (T)(object)Licensing;
            }
            var backupService = GetBackupService(typeof(T));
            if (backupService != null)
            {
                return (T)backupService;
            }
            throw new NotSupportedException(typeof(T).Name);
        }

        public DashboardBriefData ProvideBriefData(bool requestedByScom)
        {
            var deployment = GetSubset<IRenviliaDeploymentInformation>();
            Func<string, ProductComponentStateWithDescription> state = componentId => deployment.Components.Any(component => component.ComponentId == componentId)
                ? GetComponentState(componentId) : new ProductComponentStateWithDescription(ProductComponentState.NotInstalled, string.Empty);
            var licensing = Licensing.GetLicensingStatus();
            var attachmentFiltering = GetSubset<IAttachmentFilteringSettings4>().IsAttachmentFilteringEnabled ? ProductComponentState.Working : ProductComponentState.Disabled;
            return new DashboardBriefData(
                new ProductDeploymentDetails
                {
                    Antispam = state("Antispam"),
                    TransportAntivirus = state("AntivirusTransport"),
                    MailboxAntivirus = state("AntivirusEws"),
                    AttachmentFiltering = new ProductComponentStateWithDescription(deployment.Components.Any(component => component.ComponentId == "AntivirusTransport") ? attachmentFiltering : ProductComponentState.NotInstalled, string.Empty),
                    SqlServer = GetComponentState("SqlServer"),
                    ProductVersion = ProductVersion
                },
                new LicensingDetails
                {
                    LicenseIsFullyFunctional = licensing.FunctionalityLevel == FunctionalityLevel.Full,
                    LicenseFunctionality = licensing.FunctionalityLevel,
                    LicenseStatus = licensing.InvalidityReason,
                    AdditionalLicenseStatus = AdditionalLicenseStatus.NotLicensed
                },
                GetBases().Where(bases => deployment.Components.Any(component => component.ComponentId.StartsWith(bases.Type == DatabaseType.Antispam ? "Antispam" : "Antivirus"))).ToArray());
        }

        public void SetComponentState(string componentId, ProductComponentState state, string errorDescription = "")
        {
            lock (_componentStates)
            {
                _componentStates[componentId] = new ProductComponentStateWithDescription(state, errorDescription);
            }
        }

        private ProductComponentStateWithDescription GetComponentState(string componentId)
        {
            lock (_componentStates)
            {
                ProductComponentStateWithDescription state;
                return _componentStates.TryGetValue(componentId, out state) ? state : new ProductComponentStateWithDescription(ProductComponentState.Working, string.Empty);
            }
        }

        public void SetBases(DatabaseUpdateStatus status)
        {
            lock (_bases)
            {
                _bases[status.Type] = status;
            }
        }

        private DatabaseUpdateStatus[] GetBases()
        {
            lock (_bases)
            {
                return _bases.Values.ToArray();
            }
        }

        public T GetSubset<T>()
        {
            return (T)GetSubset(typeof(T));
        }

        public void SetSubset<T>(T subset)
        {
            lock (_subsets)
            {
                _subsets[typeof(T)] = _creator.CloneObject(subset);
            }
        }

        private object GetSubset(Type subsetType)
        {
            lock (_subsets)
            {
                object subset;
                if (TryLoadGlobalSubset(subsetType, out subset))
                {
                    return subset;
                }
                if (!_subsets.TryGetValue(subsetType, out subset))
                {
                    subset = _defaults.GetDefaultSubset(subsetType);
                    _subsets[subsetType] = subset;
                }
                return _creator.CloneObject(subset);
            }
        }

        public string GetSerializedSettings(string subsetTypeName)
        {
            return _serializer.SerializeSubset(GetSubset(Type.GetType(subsetTypeName, true)));
        }

        public void SetSerializedSettings(string subsetTypeName, string serializedSettings)
        {
            var subsetType = Type.GetType(subsetTypeName, true);
            var subset = _serializer.DeserializeSubset(subsetType, serializedSettings);
            if (TrySaveGlobalSubset(subsetType, subset))
            {
                return;
            }
            lock (_subsets)
            {
                _subsets[subsetType] = subset;
            }
        }

        private bool TryLoadGlobalSubset(Type subsetType, out object subset)
        {
            subset = null;
            var domain = ActiveDirectory.Current;
            if (domain != null && subsetType == typeof(IServerProductInstallation3))
            {
                var installation = domain.Load<IServerProductInstallationList3>().GetServerByIdentifier(Name);
                subset = installation.IsUnknown() ? null : installation;
            }
            else if (subsetType == typeof(IAntivirusUpdateStatusSubset) || subsetType == typeof(IAntispamUpdateStatusSubset))
            {
                subset = GetUpdateStatus(subsetType);
            }
            else if (subsetType == typeof(IServerInformationSubset))
            {
                var serverInformation = _creator.CreateObject<IServerInformationSubset>();
                serverInformation.Version = ProductVersion;
                subset = serverInformation;
            }
            else if (domain != null && IsGlobal(subsetType))
            {
                subset = domain.Load(subsetType);
            }
            return subset != null;
        }

        private bool TrySaveGlobalSubset(Type subsetType, object subset)
        {
            if (ActiveDirectory.Current == null || !IsGlobal(subsetType))
            {
                return false;
            }
            ActiveDirectory.Current.Save(subset);
            return true;
        }

        private static bool IsGlobal(Type subsetType)
        {
            return subsetType == typeof(IProfilesListSubset) || subsetType.GetInterfaces().Any(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IGlobalListSubset<>));
        }
    }
}
