// Stand-in for the maker's framework (Enterprise.Configuration.Subsets): a subset item known by its id.
namespace Enterprise.Configuration.Subsets
{
    public interface IIdentifiable
    {
        string Id { get; set; }
    }
}
