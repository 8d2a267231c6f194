/*
 * Code-behind whose constructor only loads this view's XAML through InitializeComponent.
 */
namespace Ui.Mmc.Implementation.Dialogs.OnDemandMailboxScanning
{
    public partial class OnDemandScanningItemsView
    {
        public OnDemandScanningItemsView()
        {
            InitializeComponent();
        }
    }
}
