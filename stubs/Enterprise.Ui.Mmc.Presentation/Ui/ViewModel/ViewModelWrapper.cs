// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a new wrapper around the same viewmodel, so a view rebinds to it.
namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public sealed class ViewModelWrapper<T>
    {
        public ViewModelWrapper(T viewModel)
        {
            ViewModel = viewModel;
        }

        public T ViewModel { get; private set; }

        public ViewModelWrapper<T> Clone()
        {
            return new ViewModelWrapper<T>(ViewModel);
        }
    }
}
