/*
 * Code-behind that only loads this view's XAML markup when constructed.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.View
{
    public partial class ClaimNotSpamRequestView
    {
        public ClaimNotSpamRequestView()
        {
            InitializeComponent();
        }
    }
}
