// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a grid row over one model item.
namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public abstract class IdentifiableViewModelItem<T> : ViewModelBase where T : class
    {
        private T _model;

        public T Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertiesChanged();
            }
        }
    }
}
