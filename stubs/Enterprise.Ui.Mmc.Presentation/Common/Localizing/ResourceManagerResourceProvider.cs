// Stand-in for the maker's framework (Enterprise.Common.Localizing): a resource provider over a ResourceManager.
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Enterprise.Common.Localizing
{
    public sealed class ResourceManagerResourceProvider : IResourceProvider
    {
        private readonly ResourceManager _resourceManager;
        private readonly CultureInfo _culture;

        public ResourceManagerResourceProvider(ResourceManager resourceManager, CultureInfo culture = null)
        {
            _resourceManager = resourceManager;
            _culture = culture;
        }

        public object GetResource(string resourceName)
        {
            var resource = _resourceManager.GetObject(resourceName, _culture);
            if (resource == null)
            {
                throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "The resource '{0}' is not in '{1}'.", resourceName, _resourceManager.BaseName));
            }
            return resource;
        }

        public bool HasResource(string resourceName)
        {
            return _resourceManager.GetObject(resourceName, _culture) != null;
        }
    }
}
