/*
 * Code-behind whose constructor just loads the picker's XAML through InitializeComponent.
 */
namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.View
{
    public partial class ProfileMembersPicker
    {
        public ProfileMembersPicker()
        {
            InitializeComponent();
        }
    }
}
