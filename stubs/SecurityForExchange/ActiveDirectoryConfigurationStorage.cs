// Stand-in for the product's shared libraries (Common.ActiveDirectoryConfigurationStorage): the product's configuration kept in Active Directory, profiles and user roles.
using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Configuration;
using SecurityForExchange.Servers;

namespace Common.ActiveDirectoryConfigurationStorage
{
    public interface IProfileArtifactsInActiveDirectoryRemover
    {
        void RemoveProfileArtifacts(string profileName);
    }

    public interface IProductUserRolesFactory
    {
        IProductUserRoles CreateUserRoles(IProfileSettings profile);
    }

    public sealed class ActiveDirectoryConfigurationManager : IConfigurationManager, IActiveDirectoryPartitionResolver, IProfileArtifactsInActiveDirectoryRemover, IProductUserRolesFactory, IDirectoryEntryFactory
    {
        public bool IsActiveDirectoryAvailable
        {
            get { return ActiveDirectory.Current != null; }
        }

        private static Domain Domain
        {
            get
            {
                var domain = ActiveDirectory.Current;
                if (domain == null)
                {
                    throw new ActiveDirectoryAccessException("The domain controller cannot be reached.");
                }
                return domain;
            }
        }

        public object Load(Type subsetInterface)
        {
            return Domain.Load(subsetInterface);
        }

        public void Save(object subset)
        {
            Domain.Save(subset);
        }

        public void RemoveProfileArtifacts(string profileName)
        {
            Domain.ProfileArtifacts.Remove(profileName);
        }

        public string GetDisplayNameWithDomainOrErrorMessageForSid(string sid, Enterprise.Common.Localizing.IResourceProvider resourceProvider)
        {
            var domain = Domain;
            string name;
            return domain.Accounts.TryGetValue(sid, out name) ? domain.Name + "\\" + name : "The account " + sid + " is not in the directory.";
        }

        public string GetDisplayName(Guid objectGuid)
        {
            var selection = DirectoryObjects.Find(objectGuid);
            if (selection == null)
            {
                throw new InvalidOperationException("The object " + objectGuid.ToString("B") + " is not in the directory.");
            }
            return selection.Name;
        }

        public IProductUserRoles CreateUserRoles(IProfileSettings profile)
        {
            var domain = Domain;
            HashSet<string> administrators;
            return new ProductUserRoles(domain.ProductAdministrators.Contains(domain.CurrentUser),
                domain.ProfileAdministrators.TryGetValue(profile.Name, out administrators) && administrators.Contains(domain.CurrentUser));
        }

        public IProductUserRoles CreateUserRoles()
        {
            var domain = ActiveDirectory.Current;
            return new ProductUserRoles(domain != null && domain.ProductAdministrators.Contains(domain.CurrentUser), false);
        }

        private sealed class ProductUserRoles : IProductUserRoles
        {
            public ProductUserRoles(bool isProductAdministrator, bool isProfileAdministrator)
            {
                IsProductAdministrator = isProductAdministrator;
                IsProfileAdministrator = isProfileAdministrator;
            }

            public bool IsProductAdministrator { get; private set; }

            public bool IsProfileAdministrator { get; private set; }

            public void Dispose()
            {
            }
        }
    }

    public class ProfileConfigurationManager
    {
        private readonly IConfigurationManager _configurationManager;

        public ProfileConfigurationManager(IConfigurationManager configurationManager)
        {
            _configurationManager = configurationManager;
        }

        public IEnumerable<IProfileSettings> GetProfiles()
        {
            return _configurationManager.Load<IProfilesListSubset>().Profiles;
        }

        public bool IsProfileCompatibleWithServers(string profileName)
        {
            var installations = _configurationManager.Load<IServerProductInstallationList3>();
            return GetProfiles().GetProfileByName(profileName).Members
                .All(member => !installations.GetServerByIdentifier(member.ServerIdentity).IsUnknown() || installations.GetDagClusterMembers(member.ServerIdentity).Any());
        }

        public void RemoveServerFromProfile(string serverName)
        {
            ModifyProfileList(profilesList =>
            {
                var profile = profilesList.Profiles.GetServerProfile(serverName);
                if (profile == null)
                {
                    return false;
                }
                profile.Members.Remove(profile.Members.First(member => member.ProfileMemberEquals(serverName)));
                return true;
            });
        }

        public void ModifyProfile(string profileName, Action<IProfilesListSubset, IProfileSettings> modifyProfile)
        {
            ModifyProfileList(profilesList =>
            {
                modifyProfile(profilesList, profilesList.GetProfileByName(profileName));
                return true;
            });
        }

        public bool ModifyProfileList(Func<IProfilesListSubset, bool> modifyProfileList)
        {
            var profilesList = _configurationManager.Load<IProfilesListSubset>();
            if (!modifyProfileList(profilesList))
            {
                return false;
            }
            _configurationManager.Save(profilesList);
            return true;
        }
    }
}
