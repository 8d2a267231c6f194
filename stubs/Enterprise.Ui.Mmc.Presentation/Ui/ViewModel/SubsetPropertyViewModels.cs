// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): viewmodels of one property of a subset.
namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public interface ISubsetPropertyBasedModel<in T>
    {
        void UpdatePropertySource(T subset);
    }

    public interface IRawValueHolder
    {
        string RawValue { get; set; }
    }
}
