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
        NotApplicable
    }

    public enum AdditionalLicenseStatus
    {
        [LocalizedResource("Dashboard_AdditionalLicenseStatusActive")]
        Active,
        [LocalizedResource("Dashboard_AdditionalLicenseStatusNotLicensed")]
        NotLicensed
    }

    public enum DatabaseType
    {
        Antivirus,
        Antispam
    }

    public sealed class ProductComponentStateWithDescription
    {
        public ProductComponentStateWithDescription(ProductComponentState state, string description)
        {
            State = state;
            Description = description;
        }

        public ProductComponentState State { get; private set; }

        public string Description { get; private set; }
    }

    public sealed class DeploymentDetails
    {
        public ProductComponentStateWithDescription Antispam { get; set; }

        public ProductComponentStateWithDescription TransportAntivirus { get; set; }

        public ProductComponentStateWithDescription MailboxAntivirus { get; set; }

        public ProductComponentStateWithDescription AttachmentFiltering { get; set; }

        public ProductComponentStateWithDescription SqlServer { get; set; }

        public string ProductVersion { get; set; }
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

        public DatabaseType Type { get; private set; }

        public bool IsConsistent { get; private set; }

        public bool LastUpdateSucceeded { get; private set; }

        public DateTime? IssueDate { get; private set; }
    }

    public sealed class LicensingDetails
    {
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
        public DashboardBriefData(DeploymentDetails deploymentDetails, LicensingDetails baseLicensingDetails, IEnumerable<DatabaseUpdateStatus> databaseUpdateStatuses)
        {
            DeploymentDetails = deploymentDetails;
            BaseLicensingDetails = baseLicensingDetails;
            DatabaseUpdateStatuses = databaseUpdateStatuses;
        }

        public DeploymentDetails DeploymentDetails { get; private set; }

        public LicensingDetails BaseLicensingDetails { get; private set; }

        public IEnumerable<DatabaseUpdateStatus> DatabaseUpdateStatuses { get; private set; }
    }

    public interface IDashboardDataProvider
    {
        DashboardBriefData ProvideBriefData(bool requestedByScom);
    }
}

namespace Common.Configuration
{
    public interface IServerProfileStatusProvider
    {
        ServerProfileStatus GetServerProfileStatus();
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
