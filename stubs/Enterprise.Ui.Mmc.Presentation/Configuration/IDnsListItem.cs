// Stand-in for the maker's framework (Enterprise.Configuration.Subsets): a DNS list zone with its weight.
namespace Enterprise.Configuration.Subsets
{
    public interface IDnsListItem
    {
        string Zone { get; set; }

        int Weight { get; set; }
    }
}
