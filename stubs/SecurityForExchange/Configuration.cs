// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.*, ClusterAwareness.Interfaces): subset declarations.
using Enterprise.Configuration.Subsets.DeploymentInformation;

namespace Configuration.SecurityForExchange
{
    public interface IRenviliaDeploymentInformation : IDeploymentInformation
    {
        bool IsHub { get; set; }

        bool IsMailbox { get; set; }
    }

    public interface IEmailSendingSettingsSubset : Enterprise.Configuration.Subsets.EmailSendingSettings.IExchangeWebServicesSettings
    {
        string AdministratorEmailAddress { get; set; }
    }
}

namespace Configuration.SecurityForExchange.Antivirus
{
    public interface IMailboxClusteringModeSubset
    {
    }
}

namespace Configuration.SecurityForExchange.Profiles
{
    public enum ProfileCentralizationState
    {
        Disabled,
        Enabled,
        Mixed,
        Out = Disabled,
        In = Enabled
    }

    public sealed class ProfileCentralizationEnvironment
    {
        public static readonly ProfileCentralizationEnvironment StandaloneServer = new ProfileCentralizationEnvironment { State = ProfileCentralizationState.Disabled };

        public ProfileCentralizationState State { get; set; }
    }

    public interface IProfileCentralizationSubset
    {
        ProfileCentralizationEnvironment ProfileEnvironment { get; set; }
    }
}

namespace Configuration.SecurityForExchange.ExchangeServer
{
    using ClusterAwareness.Interfaces;

    public interface IServerProductInstallation3
    {
        string ServerFqdn { get; set; }

        string ClusterName { get; set; }

        ClusterType ClusterType { get; set; }

        IRenviliaDeploymentInformation DeploymentInformation { get; set; }
    }
}

namespace ClusterAwareness.Interfaces
{
    public enum ClusterType
    {
        NonClustered,
        MicrosoftExchange2007Or2010Or2013
    }
}
