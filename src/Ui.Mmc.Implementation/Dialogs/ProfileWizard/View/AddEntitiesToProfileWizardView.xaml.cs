/*
 * Code-behind for a wizard view; the constructor only calls InitializeComponent to load its
 * markup.
 */
namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.View
{
    public partial class AddEntitiesToProfileWizardView
    {
        public AddEntitiesToProfileWizardView()
        {
            InitializeComponent();
        }
    }
}
