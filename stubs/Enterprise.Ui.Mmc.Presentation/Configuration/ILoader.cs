// Stand-in for the maker's framework (Enterprise.Configuration): something a pane loads.
namespace Enterprise.Configuration
{
    public interface ILoader
    {
        void Load();
    }
}
