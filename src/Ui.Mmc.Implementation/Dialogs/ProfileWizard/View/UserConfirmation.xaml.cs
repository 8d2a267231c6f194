/*
 * Code-behind for a view; its constructor only runs InitializeComponent on the markup.
 */
namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.View
{
    public partial class UserConfirmation
    {
        public UserConfirmation()
        {
            InitializeComponent();
        }
    }
}
