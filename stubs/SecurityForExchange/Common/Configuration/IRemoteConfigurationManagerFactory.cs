// Stand-in for the product's shared libraries (Common.Configuration): the configuration of a server named by its identity.
using Enterprise.Configuration;

namespace Common.Configuration
{
    public interface IRemoteConfigurationManagerFactory
    {
        IConfigurationManager GetConfigurationManager(string serverIdentity);
    }
}
