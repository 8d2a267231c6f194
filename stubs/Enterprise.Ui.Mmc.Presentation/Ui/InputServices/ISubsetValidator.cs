// Stand-in for the maker's framework (Enterprise.Configuration.Validation): the validator of subset values.
namespace Enterprise.Configuration.Validation
{
    public interface ISubsetValidator
    {
    }

    public sealed class SubsetValidator : ISubsetValidator
    {
    }
}
