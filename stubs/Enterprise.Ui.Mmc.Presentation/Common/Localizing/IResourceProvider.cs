// Stand-in for the maker's framework (Enterprise.Common.Localizing): the source of localized resources by name.
namespace Enterprise.Common.Localizing
{
    public interface IResourceProvider
    {
        object GetResource(string resourceName);

        bool HasResource(string resourceName);
    }
}
