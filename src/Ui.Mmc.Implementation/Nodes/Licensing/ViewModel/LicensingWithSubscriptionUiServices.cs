/*
 * Licensing UI actions for the subscription edition. Changing the active license goes through the
 * add-license wizard, and refreshing calls the provider's ticket refresh. When the wizard
 * completes, its mode decides between applying an activation code and installing from a key file.
 */
using System;
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Controls;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    public sealed class LicensingWithSubscriptionUiServices : LicensingUiServices
    {
        private readonly AddDataWizardPresenter<LicenseWizardViewModel> _addLicenseWizardPresenter;

        public LicensingWithSubscriptionUiServices(
            IFilePathRequester openFileDialog,
            ITrackableAsyncOperationPerformer trackableAsyncOperationPerformer,
            IUserNotifier userNotifier,
            IResourceProvider resourceProvider,
            ILicensingProvider licensingProvider,
            IConfirmationRequester confirmationRequester,
            Func<string> getDeleteActiveKeyQuestion,
            Func<string> getDeleteAdditionalKeyQuestion,
            AddDataWizardPresenter<LicenseWizardViewModel> addLicenseWizardPresenter)
            : base(openFileDialog, trackableAsyncOperationPerformer, userNotifier, resourceProvider, licensingProvider,
                confirmationRequester, getDeleteActiveKeyQuestion, getDeleteAdditionalKeyQuestion)
        {
            _addLicenseWizardPresenter = addLicenseWizardPresenter;
        }

        public override void ChangeActiveLicense()
        {
            // A new wizard state is created for each call, so earlier input never carries over.
            LicenseWizardViewModel activationKeyViewModel = new LicenseWizardViewModel();

            // The callback runs with the state that the wizard pages filled in.
            _addLicenseWizardPresenter.PresentAddDataWizard(activationKeyViewModel, () =>
            {
                if (activationKeyViewModel.UseActivationKey)
                {
                    OperateLicensing(() =>
                    {
                        // The additional key is removed after the code is applied. The result
                        // returned for reporting is the apply result, not the removal.
                        LicenseOperationResult result = LicensingProvider.ApplyActivationCode(activationKeyViewModel.ActivationKey);
                        LicensingProvider.RemoveAdditionalKey();
                        return result;
                    });
                }
                else
                {
                    // File mode reuses the base change that works from a file path.
                    ChangeActiveLicense(activationKeyViewModel.KeyFilePath);
                }
            });
        }

        public override void RefreshActivationKey()
        {
            // Runs through OperateLicensing, like the other licensing operations.
            OperateLicensing(() => LicensingProvider.RefreshTicket());
        }
    }
}
