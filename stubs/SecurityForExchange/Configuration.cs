// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.*, ClusterAwareness.Interfaces): subset declarations.
using Enterprise.Configuration.Subsets.DeploymentInformation;

namespace Configuration.SecurityForExchange
{
    public interface IRenviliaDeploymentInformation : IDeploymentInformation
    {
        bool IsHub { get; set; }

        bool IsMailbox { get; set; }

        bool IsEdge { get; set; }
    }

    [SubsetsClassification.BelongsTo(SubsetsClassification.ConfigurationArea.Notifications)]
    public interface IEmailSendingSettingsSubset : Enterprise.Configuration.Subsets.EmailSendingSettings.IExchangeWebServicesSettings
    {
        [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.RegexValidator(@"^$|^[^@\s]+@[^@\s]+$", MessageTemplate = "The e-mail address is not valid.")]
        string AdministratorEmailAddress { get; set; }
    }
}

namespace Configuration.SecurityForExchange.Antivirus
{
    public interface IMailboxClusteringModeSubset
    {
        bool IsDagGroupMember { get; set; }
    }
}

namespace Configuration.SecurityForExchange.Profiles
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BackupServices.ClientFacade.Common;
    using ExchangeServer;

    public enum ProfileCentralizationState
    {
        Disabled,
        Enabled,
        Mixed,
        Out = Disabled,
        In = Enabled,
        StandaloneOrProfileTarget = Disabled,
        AlreadyUsedAsService = Enabled,
        ProfileServer = Mixed
    }

    public sealed class ProfileCentralizationEnvironment
    {
        public static readonly ProfileCentralizationEnvironment StandaloneServer = new ProfileCentralizationEnvironment { State = ProfileCentralizationState.Disabled };

        public ProfileCentralizationState State { get; set; }

        public string OwningProfile { get; set; }
    }

    public interface IProfileCentralizationSubset
    {
        ProfileCentralizationEnvironment ProfileEnvironment { get; set; }
    }

    public interface IProfileMember
    {
        string ServerIdentity { get; set; }
    }

    public interface IProfileSettings
    {
        string Name { get; set; }

        string DisplayName { get; set; }

        IList<IProfileMember> Members { get; set; }
    }

    public interface IProfilesListSubset
    {
        IList<IProfileSettings> Profiles { get; }
    }

    public static class ProfileSettingsExtensions
    {
        public static IProfileSettings GetProfileByName(this IEnumerable<IProfileSettings> profiles, string profileName)
        {
            return profiles.Single(profile => profile.ProfileEquals(profileName));
        }

        public static IProfileSettings GetProfileByName(this IProfilesListSubset profilesList, string profileName)
        {
            return profilesList.Profiles.GetProfileByName(profileName);
        }

        public static void TryGetProfileByName(this IEnumerable<IProfileSettings> profiles, string profileName, Action<IProfileSettings> onFound)
        {
            var profile = profiles.SingleOrDefault(item => item.ProfileEquals(profileName));
            if (profile != null)
            {
                onFound(profile);
            }
        }

        public static string GetProfileDisplayName(this IEnumerable<IProfileSettings> profiles, string profileName)
        {
            return profiles.GetProfileByName(profileName).DisplayName;
        }

        public static string GetProfileDisplayName(this IProfilesListSubset profilesList, string profileName)
        {
            return profilesList.Profiles.GetProfileDisplayName(profileName);
        }

        public static IProfileSettings GetServerProfile(this IEnumerable<IProfileSettings> profiles, string serverIdentity)
        {
            return profiles.SingleOrDefault(profile => profile.ContainsServer(serverIdentity));
        }

        public static bool ProfileEquals(this IProfileSettings profile, string profileName)
        {
            return string.Equals(profile.Name, profileName, StringComparison.OrdinalIgnoreCase);
        }

        public static bool ContainsServer(this IProfileSettings profile, string serverIdentity)
        {
            return profile.Members.Any(member => member.ProfileMemberEquals(serverIdentity));
        }

        public static bool ProfileMemberEquals(this IProfileMember member, string serverIdentity)
        {
            return string.Equals(member.ServerIdentity, serverIdentity, StringComparison.OrdinalIgnoreCase);
        }

        public static IEnumerable<IServerProductInstallation3> Members(this IProfileSettings profile, IServerProductInstallationList3 installations)
        {
            return installations.LocalSubsets.Where(installation => profile.Members.Any(member => installation.IsIdentifiedBy(member.ServerIdentity))
                || installation.ClusterType.IsClustered() && profile.ContainsServer(installation.ClusterName));
        }
    }
}

namespace Configuration.SecurityForExchange.Notifications
{
    using Enterprise.Configuration.Subsets.Notifications;

    public interface ILicenseNotificationsSettings : ICommonSystemEventsNotificationsSettings
    {
        int ExpirationDays { get; set; }

        bool DoSaveToEventLog { get; set; }
    }

    [SubsetsClassification.BelongsTo(SubsetsClassification.ConfigurationArea.Notifications)]
    public interface INotificationListSubset5
    {
        ILicenseNotificationsSettings LicenseNotificationsSettings { get; set; }

        IProcessedEmailNotificationSettings InfectedEmailNotificationSettings { get; set; }

        IProcessedEmailNotificationSettings AttachmentFilteringEmailNotificationSettings { get; set; }

        ICommonSystemEventsNotificationsSettings BasesNotificationsSettings { get; set; }

        ICommonSystemEventsNotificationsSettings ErrorsNotificationsSettings { get; set; }

        ISystemEventsNotificationsSettings BulkMessagesFilteringNotificationSettings { get; set; }

        bool SendNotificationsToInternalUsersOnly { get; set; }
    }

    public interface IProcessedEmailNotificationSettings
    {
        IEmailMessageSettings AdministratorEmailMessageSettings { get; set; }

        IEmailMessageSettings SenderEmailMessageSettings { get; set; }

        IEmailMessageSettings ReceiversEmailMessageSettings { get; set; }

        IEmailMessageSettings AdditionalAddressesEmailMessageSettings { get; set; }

        bool DoSaveToEventLog { get; set; }
    }

    public interface ISystemEventsNotificationsSettings : ICommonSystemEventsNotificationsSettings
    {
        bool DoSaveToEventLog { get; set; }
    }

    [SubsetsClassification.BelongsTo(SubsetsClassification.ConfigurationArea.Notifications)]
    public interface IAntispamNotificationSubset
    {
        ITemplateNotificationSettings SpamNotificationSettings { get; set; }

        ITemplateNotificationSettings MassMailNotificationSettings { get; set; }

        ITemplateNotificationSettings PhishingNotificationSettings { get; set; }
    }
}

namespace Configuration.SecurityForExchange.GlobalStorage
{
    using System.Collections.Generic;

    public interface IGlobalListSubset<T>
    {
        IList<T> LocalSubsets { get; }
    }
}

namespace Configuration.SecurityForExchange.ExchangeServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ClusterAwareness.Interfaces;
    using GlobalStorage;

    public interface IServerProductInstallation3
    {
        string ServerFqdn { get; set; }

        string ServerIdentifier { get; set; }

        string Id { get; set; }

        string SerializedTimeZoneInfo { get; set; }

        string ClusterName { get; set; }

        ClusterType ClusterType { get; set; }

        IRenviliaDeploymentInformation DeploymentInformation { get; set; }

        IBackendDatabaseConfiguration BackendDatabaseConfiguration { get; set; }
    }

    public interface IBackendDatabaseConfiguration
    {
        string SqlServerName { get; set; }

        string DatabaseName { get; set; }
    }

    public interface IServerProductInstallationList3 : IGlobalListSubset<IServerProductInstallation3>
    {
    }

    public static class ServerProductInstallationListExtensions
    {
        private static readonly IServerProductInstallation3 Unknown = new UnknownInstallation();

        public static IServerProductInstallation3 GetServerByIdentifier(this IServerProductInstallationList3 list, string identity)
        {
            return list.LocalSubsets.FirstOrDefault(installation => installation.IsIdentifiedBy(identity)) ?? Unknown;
        }

        public static bool IsIdentifiedBy(this IServerProductInstallation3 installation, string identity)
        {
            return new[] { installation.ServerFqdn, installation.ServerIdentifier, installation.ServerFqdn.Split('.')[0] }.Contains(identity, StringComparer.OrdinalIgnoreCase);
        }

        public static bool IsUnknown(this IServerProductInstallation3 installation)
        {
            return ReferenceEquals(installation, Unknown);
        }

        public static IEnumerable<IServerProductInstallation3> GetDagClusterMembers(this IServerProductInstallationList3 list, string dagClusterName)
        {
            return list.LocalSubsets.Where(installation => installation.ClusterType == ClusterType.DatabaseAvailabilityGroup && string.Equals(installation.ClusterName, dagClusterName, StringComparison.OrdinalIgnoreCase));
        }

        private sealed class UnknownInstallation : IServerProductInstallation3
        {
            public string ServerFqdn { get; set; }

            public string ServerIdentifier { get; set; }

            public string Id { get; set; }

            public string SerializedTimeZoneInfo { get; set; }

            public string ClusterName { get; set; }

            public ClusterType ClusterType { get; set; }

            public IRenviliaDeploymentInformation DeploymentInformation { get; set; }

            public IBackendDatabaseConfiguration BackendDatabaseConfiguration { get; set; }
        }
    }
}

namespace ClusterAwareness.Interfaces
{
    public enum ClusterType
    {
        NonClustered,
        MicrosoftExchange2007Or2010Or2013,
        Standalone = NonClustered,
        MicrosoftCluster = MicrosoftExchange2007Or2010Or2013,
        DatabaseAvailabilityGroup = MicrosoftExchange2007Or2010Or2013,
        Dag = DatabaseAvailabilityGroup,
        DagMember = DatabaseAvailabilityGroup
    }
}

namespace BackupServices.ClientFacade.Common
{
    using ClusterAwareness.Interfaces;

    public static class ClusterTypeExtensions
    {
        public static bool IsClustered(this ClusterType clusterType)
        {
            return clusterType != ClusterType.NonClustered;
        }
    }
}
