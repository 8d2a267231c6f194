/*
 * Code-behind that only loads the view's XAML markup when constructed.
 */
namespace Ui.Mmc.Implementation.Nodes.Licensing.View
{
    public partial class LicenseAddView
    {
        public LicenseAddView()
        {
            InitializeComponent();
        }
    }
}
