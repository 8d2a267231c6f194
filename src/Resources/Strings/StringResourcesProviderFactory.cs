using System.Globalization;
using System.Resources;
using Enterprise.Common.Localizing;

namespace Resources.Strings
{
    public sealed class StringResourcesProviderFactory
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Ui.Mmc.Implementation.Resources.Strings", typeof(StringResourcesProviderFactory).Assembly);

        public IResourceProvider CreateResourceProvider(CultureInfo culture)
        {
            return new ResourceManagerResourceProvider(ResourceManager, culture);
        }
    }
}
