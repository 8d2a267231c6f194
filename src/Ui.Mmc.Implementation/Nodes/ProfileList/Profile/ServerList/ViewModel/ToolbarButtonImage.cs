/*
 * Images for the add, remove and go-to member toolbar buttons.
 */
namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel
{
    public enum ToolbarButtonImage
    {
        AddMember,
        RemoveMember,
        GoToMember
    }
}
