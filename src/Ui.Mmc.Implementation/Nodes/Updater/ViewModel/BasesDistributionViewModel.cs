/*
 * View model with no members beyond those inherited from ViewModelBase.
 */
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    public sealed class BasesDistributionViewModel : ViewModelBase
    {
    }
}
