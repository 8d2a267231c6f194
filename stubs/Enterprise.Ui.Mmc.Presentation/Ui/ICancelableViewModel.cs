// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation): a viewmodel its dialog closes by a cancel command.
using System.Windows.Input;

namespace Enterprise.Ui.Mmc.Presentation
{
    public interface ICancelableViewModel
    {
        ICommand CancelCommand { get; }
    }
}
