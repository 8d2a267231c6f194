// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.*, Common.Configuration.*, Common.Emailing): the subsets of licensing, notifications and settings, the configuration areas, export and import of a configuration, mailbox counts and the test mail.
using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.SubsetsClassification;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Logging;

namespace Configuration.SecurityForExchange.ExchangeAuthentication
{
    [BelongsTo(ConfigurationArea.Notifications)]
    public interface IExchangeAuthenticationLoginSubset
    {
        string Value { get; set; }
    }

    [BelongsTo(ConfigurationArea.Notifications)]
    public interface IExchangeAuthenticationPasswordSubset
    {
        string Value { get; set; }
    }
}

namespace Configuration.SecurityForExchange.ExchangeWebServices
{
    public interface IExchangeWebServicesSubset
    {
        ICollection<string> WebServices { get; }
    }
}

namespace Configuration.SecurityForExchange.Ksn
{
    public enum KsnCloudType
    {
        Disabled,
        GlobalKsn,
        PrivateKpsn
    }

    [BelongsTo(ConfigurationArea.Protection | ConfigurationArea.Settings)]
    public interface IKsnCloudSettingsSubset4
    {
        KsnCloudType KsnCloudType { get; set; }

        ICollection<byte> KcPrivateXms { get; }

        ICollection<byte> KhPrivateXms { get; }

        ICollection<byte> KsncliPrivateDat { get; }
    }
}

namespace Configuration.SecurityForExchange.SubsetsClassification
{
    [Flags]
    public enum ConfigurationArea
    {
        [LocalizedResource("ConfigurationArea_Protection")]
        Protection = 1,
        [LocalizedResource("ConfigurationArea_Notifications")]
        Notifications = 2,
        [LocalizedResource("ConfigurationArea_Settings")]
        Settings = 4
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class BelongsToAttribute : Attribute
    {
        public BelongsToAttribute(ConfigurationArea area)
        {
            Area = area;
        }

        public ConfigurationArea Area { get; private set; }
    }
}

namespace Configuration.SecurityForExchange.Profiles
{
    using Enterprise.Configuration;

    public interface IProfileRolesSettings
    {
        string ProfileName { get; set; }

        bool IsProductAdministratorEnabled { get; set; }

        bool IsAvSecurityOfficerEnabled { get; set; }

        bool IsAvOperatorEnabled { get; set; }

        string ProductAdministratorSid { get; set; }

        string AvSecurityOfficerSid { get; set; }

        string AvOperatorSid { get; set; }

        Guid ChangeTrackingValue { get; set; }
    }

    public interface IProfilesRolesListSubset
    {
        ICollection<IProfileRolesSettings> Profiles { get; }
    }

    public static class ProfilesRolesListExtensions
    {
        public static IProfileRolesSettings GetProfileRolesByNameExistingOrNew(this IProfilesRolesListSubset rolesList, string profileName, IObjectCreator objectCreator)
        {
            var roles = rolesList.Profiles.FirstOrDefault(item => string.Equals(item.ProfileName, profileName, StringComparison.OrdinalIgnoreCase));
            if (roles == null)
            {
                roles = objectCreator.CreateObject<IProfileRolesSettings>();
                roles.ProfileName = profileName;
            }
            return roles;
        }
    }
}

namespace Configuration.SecurityForExchange.ExchangeServer
{
    using Configuration.SecurityForExchange.Profiles;

    public interface IExchangeMailboxCountSubset
    {
        int MailboxCount { get; set; }
    }

    public interface IExchangeMailboxCount
    {
        string ServerFqdn { get; set; }

        int MailboxCount { get; set; }
    }

    public interface IExchangeMailboxCountList
    {
        IList<IExchangeMailboxCount> Servers { get; }
    }

    public sealed class ExchangeMailboxCountProviderParameters
    {
        public ExchangeMailboxCountProviderParameters(IExchangeMailboxCountList mailboxCountList, IExchangeMailboxCountSubset mailboxCountSubset, IProfilesListSubset profilesList,
            IServerProductInstallationList3 installations, ProfileCentralizationState state, string profileName)
        {
            MailboxCountList = mailboxCountList;
            MailboxCountSubset = mailboxCountSubset;
            ProfilesList = profilesList;
            Installations = installations;
            State = state;
            ProfileName = profileName;
        }

        public IExchangeMailboxCountList MailboxCountList { get; private set; }

        public IExchangeMailboxCountSubset MailboxCountSubset { get; private set; }

        public IProfilesListSubset ProfilesList { get; private set; }

        public IServerProductInstallationList3 Installations { get; private set; }

        public ProfileCentralizationState State { get; private set; }

        public string ProfileName { get; private set; }
    }

    public interface IExchangeMailboxCountProvider
    {
        string GetMailboxCountString(ExchangeMailboxCountProviderParameters parameters);
    }

    public sealed class ExchangeMailboxCountProvider : IExchangeMailboxCountProvider
    {
        public string GetMailboxCountString(ExchangeMailboxCountProviderParameters parameters)
        {
            if (parameters.ProfileName == null)
            {
                return parameters.MailboxCountSubset.MailboxCount.ToString();
            }
            var profile = parameters.ProfilesList.GetProfileByName(parameters.ProfileName);
            var members = profile.Members(parameters.Installations).Select(installation => installation.ServerFqdn);
            return parameters.MailboxCountList.Servers.Where(server => members.Contains(server.ServerFqdn, StringComparer.OrdinalIgnoreCase)).Sum(server => server.MailboxCount).ToString();
        }
    }
}

namespace Common.Configuration.SubsetsInformation
{
    using Enterprise.Configuration.SubsetTraits;

    public sealed class SubsetDescriptionProvider : ISubsetDescriptionProvider
    {
        private static readonly Dictionary<Type, ConfigurationArea> FrameworkSubsetAreas = new Dictionary<Type, ConfigurationArea>
        {
            { typeof(ITraceSettingsSubset), ConfigurationArea.Settings },
            { typeof(ILogFolderSubset), ConfigurationArea.Settings }
        };

        public IEnumerable<SubsetDescription> GetSubsetDescriptions()
        {
            return typeof(BelongsToAttribute).Assembly.GetTypes()
                .Where(type => type.IsInterface && type.IsDefined(typeof(BelongsToAttribute), false))
                .Concat(FrameworkSubsetAreas.Keys)
                .Select(type => new SubsetDescription(type));
        }

        internal static ConfigurationArea GetArea(Type subsetType)
        {
            ConfigurationArea area;
            return FrameworkSubsetAreas.TryGetValue(subsetType, out area) ? area : subsetType.GetCustomAttributes(typeof(BelongsToAttribute), false).Cast<BelongsToAttribute>().Single().Area;
        }
    }

    public static class SubsetDescriptionProviderExtensions
    {
        public static IEnumerable<SubsetDescription> WhereBelongsToConfigurationArea(this ISubsetDescriptionProvider provider, ConfigurationArea areas)
        {
            return provider.GetSubsetDescriptions().Where(subset => (SubsetDescriptionProvider.GetArea(subset.Type) & areas) != 0);
        }
    }
}

namespace Common.Configuration.ExportImport
{
    using System.Xml.Linq;
    using Enterprise.Configuration;
    using Enterprise.Configuration.Storage;

    public interface IConfigurationExporter
    {
        string ExportConfiguration(IEnumerable<Type> subsetTypes);
    }

    public interface IConfigurationImporter
    {
        void ImportConfiguration(string configurationXml);
    }

    public sealed class ConfigurationExporter : IConfigurationExporter, IConfigurationImporter
    {
        private readonly IConfigurationManager _configuration;
        private readonly IXmlSubsetSerializerProvider _serializer;

        public ConfigurationExporter(IConfigurationManager configuration, IXmlSubsetSerializerProvider serializer)
        {
            _configuration = configuration;
            _serializer = serializer;
        }

        public string ExportConfiguration(IEnumerable<Type> subsetTypes)
        {
            return new XElement("Configuration", subsetTypes.Select(type => new XElement("Subset", new XAttribute("type", type.AssemblyQualifiedName), XElement.Parse(_serializer.SerializeSubset(_configuration.Load(type)))))).ToString();
        }

        public void ImportConfiguration(string configurationXml)
        {
            foreach (var subset in XElement.Parse(configurationXml).Elements("Subset"))
            {
                _configuration.Save(_serializer.DeserializeSubset(Type.GetType((string)subset.Attribute("type"), true), subset.Elements().Single().ToString()));
            }
        }
    }
}

namespace Common.Emailing
{
    public interface IExchangeWebServiceTester
    {
        void TrySendTestEmail(string webServiceAddress, string login, string password, string recipient);
    }
}
