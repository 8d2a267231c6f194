// Stand-in for the maker's framework (Enterprise.Configuration.DefaultValues): builds the default value of a subset.
namespace Enterprise.Configuration.DefaultValues
{
    public abstract class SubsetBuilderBase<TSubset>
    {
        private readonly IObjectCreator _objectCreator;

        protected SubsetBuilderBase(IObjectCreator objectCreator)
        {
            _objectCreator = objectCreator;
        }

        public TSubset Build()
        {
            var subset = _objectCreator.CreateObject<TSubset>();
            BuildCore(subset);
            return subset;
        }

        protected abstract void BuildCore(TSubset blankInstance);
    }
}
