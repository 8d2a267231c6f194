/*
 * Requests a new profile member as a string, for the named profile.
 */
using Enterprise.Ui.Mmc.Presentation.Dialogs;

namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel {
    public interface INewProfileMemberRequester : IEntityRequester<string>
    {
        string ProfileDisplayName { get; set; }
    }
}
