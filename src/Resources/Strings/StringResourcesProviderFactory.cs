/*
 * Hands out resource providers for a requested culture, all backed by one shared ResourceManager
 * that reads the string table embedded in this assembly.
 */
using System.Globalization;
using System.Resources;
using Enterprise.Common.Localizing;

namespace Resources.Strings
{
    public sealed class StringResourcesProviderFactory
    {
        /// <summary>
        /// Static, so every provider created by this factory shares one manager and the resource
        /// sets it caches, whatever culture each provider was made for.
        /// </summary>
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("Ui.Mmc.Implementation.Resources.Strings", typeof(StringResourcesProviderFactory).Assembly);

        public IResourceProvider CreateResourceProvider(CultureInfo culture)
        {
            return new ResourceManagerResourceProvider(ResourceManager, culture);
        }
    }
}
