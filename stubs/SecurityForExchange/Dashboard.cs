// Stand-in for the product's shared libraries (Common.Dashboard, Common.Configuration): what a server's dashboard reports.
using System;
using System.Collections.Generic;
using Enterprise.Common.Localizing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Common.Dashboard
{
    public enum ProductComponentState
    {
        [LocalizedResource("Dashboard_ProductComponentStateUndefined")]
        Undefined,
        [LocalizedResource("Dashboard_ProductComponentStateNotInstalled")]
        NotInstalled,
        [LocalizedResource("Dashboard_ProductComponentStateDisabled")]
        Disabled,
        [LocalizedResource("Dashboard_ProductComponentStateWorking")]
        Working,
        [LocalizedResource("Dashboard_ProductComponentStateWorksWithErrors")]
        WorksWithErrors,
        [LocalizedResource("Dashboard_ProductComponentStateNotApplicable")]
        NotApplicable,
        [LocalizedResource("Dashboard_ProductComponentStateNotInstalled")]
        Absent,
        [LocalizedResource("Dashboard_ProductComponentStateWorking")]
        Enabled,
        [LocalizedResource("Dashboard_ProductComponentStateWorksWithErrors")]
        Degraded,
        [LocalizedResource("Dashboard_ProductComponentStateNotConfigured")]
        NotConfigured,
        [LocalizedResource("Dashboard_ProductComponentStateUndefined")]
        Unknown
    }

    public enum MailboxConfigurationType
    {
        Standalone,
        DataAvailabilityGroup
    }

    public enum AdditionalLicenseStatus
    {
        [LocalizedResource("Dashboard_AdditionalLicenseStatusActive")]
        Active,
        [LocalizedResource("Dashboard_AdditionalLicenseStatusNotLicensed")]
        NotLicensed,
        [LocalizedResource("Dashboard_AdditionalLicenseStatusNotLicensed")]
        NotInstalled
    }

    public enum DatabaseType
    {
        Antivirus,
        Antispam
    }

    public sealed class ProductComponentStateWithDescription
    {
        public ProductComponentStateWithDescription(ProductComponentState state, string errorMessage)
        {
            State = state;
            ErrorMessage = errorMessage;
        }

        public ProductComponentState State { get; private set; }

        public string ErrorMessage { get; private set; }
    }

    public sealed class ProductDeploymentDetails
    {
        public ProductDeploymentDetails()
        {
        }

        public ProductDeploymentDetails(string canonicalServerHostName, string dagClusterName, MailboxConfigurationType mailboxConfigurationType, ProductComponentStateWithDescription antispam,
            ProductComponentStateWithDescription transportAntivirus, ProductComponentStateWithDescription mailboxAntivirus, ProductComponentStateWithDescription attachmentFiltering,
            ProductComponentStateWithDescription sqlServer, string productVersion, bool isWatchdogServiceAccountMemberOfRenviliaWatchdogServiceGroup)
        {
            CanonicalServerHostName = canonicalServerHostName;
            DagClusterName = dagClusterName;
            MailboxConfigurationType = mailboxConfigurationType;
            Antispam = antispam;
            TransportAntivirus = transportAntivirus;
            MailboxAntivirus = mailboxAntivirus;
            AttachmentFiltering = attachmentFiltering;
            SqlServer = sqlServer;
            ProductVersion = productVersion;
            IsWatchdogServiceAccountMemberOfRenviliaWatchdogServiceGroup = isWatchdogServiceAccountMemberOfRenviliaWatchdogServiceGroup;
        }

        public string CanonicalServerHostName { get; set; }

        public string DagClusterName { get; set; }

        public MailboxConfigurationType MailboxConfigurationType { get; set; }

        public ProductComponentStateWithDescription Antispam { get; set; }

        public ProductComponentStateWithDescription TransportAntivirus { get; set; }

        public ProductComponentStateWithDescription MailboxAntivirus { get; set; }

        public ProductComponentStateWithDescription AttachmentFiltering { get; set; }

        public ProductComponentStateWithDescription SqlServer { get; set; }

        public string ProductVersion { get; set; }

        public bool IsWatchdogServiceAccountMemberOfRenviliaWatchdogServiceGroup { get; set; }
    }

    public sealed class DatabaseUpdateStatus
    {
        public DatabaseUpdateStatus(DatabaseType type, bool isConsistent, bool lastUpdateSucceeded, DateTime? issueDate)
        {
            Type = type;
            IsConsistent = isConsistent;
            LastUpdateSucceeded = lastUpdateSucceeded;
            IssueDate = issueDate;
        }

        public DatabaseUpdateStatus(DatabaseType type, bool isConsistent, bool lastUpdateSucceeded, Enterprise.Common.Updater.UpdateResultCode? lastUpdateResultCode, DateTime? dateOfLastUpdate, DateTime? issueDate, TimeSpan updateDuration, bool isUpdateRunning)
            : this(type, isConsistent, lastUpdateSucceeded, issueDate)
        {
            LastUpdateResultCode = lastUpdateResultCode;
            DateOfLastUpdate = dateOfLastUpdate;
        }

        public Enterprise.Common.Updater.UpdateResultCode? LastUpdateResultCode { get; private set; }

        public DateTime? DateOfLastUpdate { get; private set; }

        public DatabaseType Type { get; private set; }

        public bool IsConsistent { get; private set; }

        public bool LastUpdateSucceeded { get; private set; }

        public DateTime? IssueDate { get; private set; }
    }

    public sealed class LicensingDetails
    {
        public LicensingDetails()
        {
        }

        public LicensingDetails(bool licenseIsFullyFunctional, FunctionalityLevel licenseFunctionality, InvalidityReason licenseStatus, DateTime? licenseExpirationDate, bool willLicenseExpireSoon,
            bool willTicketExpireSoon, uint licencedMailboxNumber, AdditionalLicenseStatus additionalLicenseStatus, LicenseOperationStatusCode lastTicketRefreshCode)
        {
            LicenseIsFullyFunctional = licenseIsFullyFunctional;
            LicenseFunctionality = licenseFunctionality;
            LicenseStatus = licenseStatus;
            LicenseExpirationDate = licenseExpirationDate;
            WillLicenseExpireSoon = willLicenseExpireSoon;
            WillTicketExpireSoon = willTicketExpireSoon;
            LicencedMailboxNumber = licencedMailboxNumber;
            AdditionalLicenseStatus = additionalLicenseStatus;
            LastTicketRefreshCode = lastTicketRefreshCode;
        }

        public bool LicenseIsFullyFunctional { get; set; }

        public FunctionalityLevel LicenseFunctionality { get; set; }

        public InvalidityReason LicenseStatus { get; set; }

        public DateTime? LicenseExpirationDate { get; set; }

        public bool WillLicenseExpireSoon { get; set; }

        public bool WillTicketExpireSoon { get; set; }

        public uint LicencedMailboxNumber { get; set; }

        public AdditionalLicenseStatus AdditionalLicenseStatus { get; set; }

        public LicenseOperationStatusCode LastTicketRefreshCode { get; set; }
    }

    public sealed class DashboardBriefData
    {
        public DashboardBriefData(ProductDeploymentDetails deploymentDetails, LicensingDetails baseLicensingDetails, IEnumerable<DatabaseUpdateStatus> databaseUpdateStatuses)
        {
            DeploymentDetails = deploymentDetails;
            BaseLicensingDetails = baseLicensingDetails;
            DatabaseUpdateStatuses = databaseUpdateStatuses;
        }

        public ProductDeploymentDetails DeploymentDetails { get; private set; }

        public LicensingDetails BaseLicensingDetails { get; private set; }

        public IEnumerable<DatabaseUpdateStatus> DatabaseUpdateStatuses { get; private set; }
    }

    public interface IDashboardDataProvider
    {
        DashboardData ProvideData();

        DashboardBriefData ProvideBriefData(bool requestedByScom);
    }
}

namespace Common.Configuration
{
    public interface IServerProfileStatusProvider
    {
    }

    public sealed class ServerProfileStatus
    {
        public ServerProfileStatus(string profileName, string profileDisplayName, bool isMemberOfProfile)
        {
            ProfileName = profileName;
            ProfileDisplayName = profileDisplayName;
            IsMemberOfProfile = isMemberOfProfile;
        }

        public string ProfileName { get; private set; }

        public string ProfileDisplayName { get; private set; }

        public bool IsMemberOfProfile { get; private set; }
    }
}
