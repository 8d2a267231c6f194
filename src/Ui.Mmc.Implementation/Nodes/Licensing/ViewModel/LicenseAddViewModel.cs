/*
 * First wizard page, where the user chooses an activation key or a key file; both inputs live in
 * the shared LicenseWizardViewModel. Each input is validated only in its own mode. Choosing a file
 * moves the wizard on at once, and showing the page resets the shared state.
 */
using System.Text.RegularExpressions;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    /// <summary>
    /// ViewModel for license addition wizard.
    /// </summary>
    public sealed class LicenseAddViewModel : PageViewModel
    {
        private const string ActivationKeyHelpLinkName = "Licensing_ActivationCodeHelpLink";

        /// <summary>
        /// Matches when the text contains 23 consecutive characters taken from 1-9, letters and
        /// hyphen. A 0 or any other character inside the run breaks the match.
        /// </summary>
        private static readonly Regex ActivationKeyValidationRegex = new Regex(@"[1-9a-zA-Z-]{23}");

        public CommandSkeleton ShowActivationHelpCommand { get; }

        public LicenseAddViewModel(
            LicenseWizardViewModel licenseWizardViewModel,
            ILicensingUiServices licensingUiServices,
            IResourceProvider resourceProvider,
            IHelpPresenter helpPresenter)
        {
            LicenseWizardViewModel = licenseWizardViewModel;

            // In file mode any key text passes; in key mode the key must be non-blank and match
            // the pattern.
            AddValidatedProperty(
                () => LicenseWizardViewModel.ActivationKey,
                () => (!LicenseWizardViewModel.UseActivationKey) ||
                      (LicenseWizardViewModel.ActivationKey.IsNotBlank() && ActivationKeyValidationRegex.IsMatch(LicenseWizardViewModel.ActivationKey)),
                resourceProvider.GetString_Licensing_WrongKeyFormat());

            // Mirrors the rule above: the path is checked only in file mode, where it must be
            // non-blank.
            AddValidatedProperty(
                () => LicenseWizardViewModel.KeyFilePath,
                () => LicenseWizardViewModel.UseActivationKey || LicenseWizardViewModel.KeyFilePath.IsNotBlank(),
                resourceProvider.GetString_Licensing_EmptyFileLincensePath());

            // The file dialog calls back with the chosen path, which is stored before Next runs,
            // so picking a file both fills the field and moves the wizard on.
            AddLicenseKeyCommand = new CommandSkeleton(() => licensingUiServices.RequestLicenseFilePath(
                licenseKeyPath =>
                {
                    LicenseWizardViewModel.KeyFilePath = licenseKeyPath;
                    Wizard.NextCommand.Execute(null);
                }));

            ShowActivationHelpCommand = new CommandSkeleton(() => helpPresenter.ShowHelpTopic(ActivationKeyHelpLinkName));
        }

        public System.Windows.Input.ICommand AddLicenseKeyCommand
        {
            get { return _addLicenseKeyCommand; }
            private set
            {
                _addLicenseKeyCommand = value;
                OnThisPropertyChanged(() => AddLicenseKeyCommand);
            }
        }

        public LicenseWizardViewModel LicenseWizardViewModel { get; }

        /// <summary>
        /// Clears every shared input and returns to file mode, so each visit starts fresh and no
        /// old error reaches the result page.
        /// </summary>
        public override void OnPageDisplayed()
        {
            LicenseWizardViewModel.Error = string.Empty;
            LicenseWizardViewModel.KeyFilePath = string.Empty;
            LicenseWizardViewModel.ActivationKey = string.Empty;
            LicenseWizardViewModel.UseActivationKey = false;
        }

        private System.Windows.Input.ICommand _addLicenseKeyCommand;
    }
}
