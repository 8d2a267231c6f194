// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Dialogs): a modal settings dialog over a viewmodel; true when the user confirmed it.
using Enterprise.Common.Threading;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Enterprise.Ui.Mmc.Presentation.Dialogs
{
    public interface ISettingsDialogPresenter
    {
        bool ShowSettings<T>(string caption, T viewModel, IBlockingQueue<EditingViewModel<T>> editStartedQueue) where T : ViewModelBase;
    }

    public sealed class SettingsDialogPresenter : ISettingsDialogPresenter
    {
        private readonly IDataEditDialogPresenter _dataEditDialogPresenter;

        public SettingsDialogPresenter(IDataEditDialogPresenter dataEditDialogPresenter)
        {
            _dataEditDialogPresenter = dataEditDialogPresenter;
        }

        public bool ShowSettings<T>(string caption, T viewModel, IBlockingQueue<EditingViewModel<T>> editStartedQueue) where T : ViewModelBase
        {
            var confirmed = false;
            _dataEditDialogPresenter.EditData(caption, viewModel, null, edited => confirmed = true, editStartedQueue);
            return confirmed;
        }
    }
}
