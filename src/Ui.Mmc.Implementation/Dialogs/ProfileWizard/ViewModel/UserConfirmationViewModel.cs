/*
 * Backs the confirmation page. It passes an empty command and the submit command to the base page,
 * and offers a help command that opens the topic on adding servers to a profile.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using System.Windows.Input;

namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel {
    public sealed class UserConfirmationViewModel : PageViewModel {
        public UserConfirmationViewModel(IAsyncCommandExecuter submit, IHelpPresenter helpPresenter)
            : base(new EmptyAsyncCommand(), submit) {
            AdvancedGuard.CheckValuesNotNull(helpPresenter);

            this.ShowHelp = new CommandSkeleton(
                () => helpPresenter.ShowHelpTopic("Profile_AddServersToProfileWizard"));
        }

        public ICommand ShowHelp { get; private set; }
    }
}
