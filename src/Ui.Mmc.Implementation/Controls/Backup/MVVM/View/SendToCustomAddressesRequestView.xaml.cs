/*
 * Code-behind whose constructor only loads the view's XAML-defined content.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.View
{
    public partial class SendToCustomAddressesRequestView
    {
        public SendToCustomAddressesRequestView()
        {
            InitializeComponent();
        }
    }
}
