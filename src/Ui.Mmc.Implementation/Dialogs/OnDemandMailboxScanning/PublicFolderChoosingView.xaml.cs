/*
 * Code-behind for a view; its constructor only calls InitializeComponent on the markup.
 */
namespace Ui.Mmc.Implementation.Dialogs.OnDemandMailboxScanning
{
    public partial class PublicFolderChoosingView
    {
        public PublicFolderChoosingView()
        {
            InitializeComponent();
        }
    }
}
