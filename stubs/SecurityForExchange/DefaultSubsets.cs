// Stand-in for the product's shared libraries (Configuration.SecurityForExchange): the default values of the product's subsets.
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Configuration.Persistence;

namespace Configuration.SecurityForExchange
{
    public static partial class DefaultSubsets
    {
        public static DefaultSubsetProvider Create(SubsetObjectCreator creator)
        {
            var defaults = new DefaultSubsetProvider(creator);
            defaults.Register<IProfileCentralizationSubset>(subset => subset.ProfileEnvironment = ProfileCentralizationEnvironment.StandaloneServer);
            RegisterAntivirus(defaults);
            RegisterAntispam(defaults);
            return defaults;
        }
    }
}
