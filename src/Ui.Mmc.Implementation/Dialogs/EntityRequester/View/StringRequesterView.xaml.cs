/*
 * Code-behind that only loads the view's XAML markup when constructed.
 */
namespace Ui.Mmc.Implementation.Dialogs.EntityRequester.View
{
    public partial class StringRequesterView
    {
        public StringRequesterView()
        {
            InitializeComponent();
        }
    }
}
