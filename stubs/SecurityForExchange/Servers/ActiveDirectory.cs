// Stand-in for Active Directory: the domain this machine belongs to, with the product's global subsets (profiles, server installations), profile artifacts, users and their roles.
using System;
using System.Collections.Generic;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;

namespace SecurityForExchange.Servers
{
    public static class ActiveDirectory
    {
        public static Domain Current { get; set; }
    }

    public sealed class Domain
    {
        private readonly SubsetObjectCreator _creator = new SubsetObjectCreator();
        private readonly IDefaultSubsetProvider _defaults;
        private readonly Dictionary<Type, object> _subsets = new Dictionary<Type, object>();

        public Domain(string currentUser)
        {
            _defaults = DefaultSubsets.Create(_creator);
            CurrentUser = currentUser;
        }

        public string CurrentUser { get; private set; }

        public HashSet<string> ProductAdministrators { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, HashSet<string>> ProfileAdministrators { get; } = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        public HashSet<string> ProfileArtifacts { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// These names are fixed strings in this stub, the same on every machine, where a real
        /// domain's names come from its directory.
        /// </summary>
        public string Name { get; } = "DOMAIN";

        public string DnsName { get; } = "domain.local";

        public Dictionary<string, string> Accounts { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public object Load(Type subsetType)
        {
            lock (_subsets)
            {
                object subset;
                return _creator.CloneObject(_subsets.TryGetValue(subsetType, out subset) ? subset : _defaults.GetDefaultSubset(subsetType));
            }
        }

        public void Save(object subset)
        {
            lock (_subsets)
            {
                _subsets[((ISubsetObject)subset).SubsetType] = _creator.CloneObject(subset);
            }
        }

        public T Load<T>()
        {
            return (T)Load(typeof(T));
        }

        public void Register(SecurityServer server)
        {
            var installations = Load<IServerProductInstallationList3>();
            if (installations.GetServerByIdentifier(server.Name).IsUnknown())
            {
                var installation = _creator.CreateObject<IServerProductInstallation3>();
                installation.ServerFqdn = server.Name + "." + DnsName;
                installation.ServerIdentifier = installation.ServerFqdn;
                installation.Id = installation.ServerFqdn;
                installation.SerializedTimeZoneInfo = server.TimeZone.ToSerializedString();
                installation.ClusterType = server.ClusterType;
                installation.ClusterName = server.ClusterName;
                installation.DeploymentInformation = server.GetSubset<IRenviliaDeploymentInformation>();
                installation.BackendDatabaseConfiguration = _creator.CreateObject<IBackendDatabaseConfiguration>();
                installation.BackendDatabaseConfiguration.SqlServerName = server.BackupDatabase.SqlServerName;
                installation.BackendDatabaseConfiguration.DatabaseName = server.BackupDatabase.DatabaseName;
                installations.LocalSubsets.Add(installation);
                Save(installations);
            }
        }
    }
}
