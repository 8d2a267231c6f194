/*
 * Wizard page that checks the chosen key with the licensing provider away from the UI thread, then
 * moves to the next page. The check reads the shared wizard state and writes back either an Error
 * text or a preview view model built from the result, which the next page then reads. Errors
 * thrown during the check, including a failed file read, reach Error by the same route as an
 * inapplicable key.
 */
using System;
using System.IO;
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    public sealed class LicenseLoadViewModel : PageViewModel
    {
        private readonly LicenseWizardViewModel _licenseWizardViewModel;

        /// <summary>
        /// These turn operation status codes and invalidity reasons into user text; each is built
        /// once from the resource provider's dictionaries.
        /// </summary>
        private readonly DictionaryBasedEnumValueLocalizer<LicenseOperationStatusCode> _licenseOperationStatusCodeLocalizer;
        private readonly DictionaryBasedEnumValueLocalizer<InvalidityReason> _invalidityReasonTwoWayEnumLocalizer;

        private readonly IJobExecuter _backgroundJobExecuter;
        private readonly IUiJobExecuter _uiJobExecuter;
        private readonly ILicensingProvider _licensingProvider;
        private readonly IResourceProvider _resourceProvider;
        private string _currentState;

        public string CurrentState
        {
            get { return _currentState; }
            private set
            {
                _currentState = value;
                OnThisPropertyChanged(() => CurrentState);
            }
        }

        /// <summary>
        /// The page takes no user input: Back and Next stay off and the wizard moves itself on when
        /// the check ends. SkipOnBack is also true.
        /// </summary>
        public override bool IsBackEnabled => false;

        public override bool IsNextEnabled => false;

        public override bool SkipOnBack => true;

        /// <summary>
        /// Shared no-op used for the commands that the preview view models require; the preview
        /// never performs a change, delete or refresh.
        /// </summary>
        private static readonly CommandSkeleton DoNothingCommand = new CommandSkeleton(_ => { });

        public LicenseLoadViewModel(
            LicenseWizardViewModel licenseWizardViewModel,
            IJobExecuter backgroundJobExecuter,
            IUiJobExecuter uiJobExecuter,
            ILicensingProvider licensingProvider,
            IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            _licenseWizardViewModel = licenseWizardViewModel;
            _backgroundJobExecuter = backgroundJobExecuter;
            _uiJobExecuter = uiJobExecuter;
            _licensingProvider = licensingProvider;

            // Set through the field in the constructor, before any view binds, so no change notice
            // is needed.
            _currentState = resourceProvider.GetString_Licensing_ActivationCodeConnectingToServer();
            _licenseOperationStatusCodeLocalizer = new DictionaryBasedEnumValueLocalizer<LicenseOperationStatusCode>(new LicenseOperationStatusCodeEnumLocalizer().GetLocalizedValuesDictionary(resourceProvider));
            _invalidityReasonTwoWayEnumLocalizer = new DictionaryBasedEnumValueLocalizer<InvalidityReason>(new InvalidityReasonEnumLocalizer().GetLocalizedValuesDictionary(resourceProvider));
        }

        public override void OnPageDisplayed()
        {
            // The provider call runs on the background executer, and the Next call is queued back
            // onto the UI executer.
            _backgroundJobExecuter.Add(() =>
            {
                ExceptionHandling.CriticalExceptionSafeHandle(
                    () =>
                    {
                        LoadCurrentLicense();
                    },
                    exception =>
                    {
                        // Any exception from the load becomes the wizard's Error message, which
                        // the result page treats as failure.
                        _licenseWizardViewModel.Error = exception.Message;
                    });
                // Queued after the handler returns, so the wizard moves on whether the load
                // succeeded, failed or threw.
                _uiJobExecuter.Add(
                    () =>
                    {
                        Wizard.NextCommand.Execute(null);
                    });
            });
        }

        private void LoadCurrentLicense()
        {
            // UseActivationKey decides which of the two inputs is checked; the other input is
            // ignored.
            if (_licenseWizardViewModel.UseActivationKey)
            {
                LoadActivationKey();
            }
            else
            {
                LoadFileKey();
            }
        }

        private void LoadActivationKey()
        {
            CurrentState = _resourceProvider.GetString_Licensing_ActivationKey_ConnectToServer();

            LicenseApplicabilityCheckResult2 licenseApplicabilityResult = _licensingProvider.CheckLicenseApplicability(
                LicenseObjectToCheck.FromActivationCode(_licenseWizardViewModel.ActivationKey));

            // An inapplicable code returns early with only Error set, and LicenseViewModelBase is
            // left as it was.
            if (licenseApplicabilityResult.IsLicenseApplicable == false)
            {
                _licenseWizardViewModel.Error = _licenseOperationStatusCodeLocalizer.GetLocalizedString(licenseApplicabilityResult.Result.StatusCode);
                return;
            }

            LicensingStatusInfo2 licensingStatusInfo = licenseApplicabilityResult.LicensingStatusInfo;
            ActivationKeyViewModel activationKeyViewModel = new ActivationKeyViewModel(DoNothingCommand, DoNothingCommand, DoNothingCommand, DoNothingCommand, _resourceProvider);
            // Passing false and Int32.MaxValue keeps IsTicketExpiring false. Update therefore
            // never reads the refresh status subset, which this new view model does not have.
            activationKeyViewModel.Update(
                licensingStatusInfo.ActiveKey,
                licenseApplicabilityResult.LicensingStatusInfo.LicenseApplicationDate,
                licenseApplicabilityResult.LicensingStatusInfo.LicenseExpirationDate,
                licensingStatusInfo.IsFullyFunctional(),
                licensingStatusInfo.InvalidityReason,
                false,
                Int32.MaxValue);
            _licenseWizardViewModel.LicenseViewModelBase = activationKeyViewModel;
        }

        private void LoadFileKey()
        {
            CurrentState = _resourceProvider.GetString_Licensing_GettingFileKeyInformation();

            LicenseApplicabilityCheckResult2 licenseApplicabilityResult = _licensingProvider.CheckLicenseApplicability(
                LicenseObjectToCheck.FromKeyImage(File.ReadAllBytes(_licenseWizardViewModel.KeyFilePath)));

            if (licenseApplicabilityResult.IsLicenseApplicable == false)
            {
                // A status of Ok on an inapplicable key means the operation itself worked, so the
                // invalidity reason explains the refusal. For any other status code, that code is
                // shown instead.
                string error = licenseApplicabilityResult.Result.StatusCode ==  LicenseOperationStatusCode.Ok ?
                    _invalidityReasonTwoWayEnumLocalizer.GetLocalizedString(licenseApplicabilityResult.LicensingStatusInfo.InvalidityReason) :
                    _licenseOperationStatusCodeLocalizer.GetLocalizedString(licenseApplicabilityResult.Result.StatusCode);

                _licenseWizardViewModel.Error = error;
                return;
            }

            // File keys are previewed with the general license view model and no-op commands, not
            // with the activation key view model.
            Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel.LicenseViewModel licenseViewModel = new Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel.LicenseViewModel(string.Empty, DoNothingCommand, DoNothingCommand, _resourceProvider);
            licenseViewModel.Update(
                licenseApplicabilityResult.LicensingStatusInfo.ActiveKey,
                licenseApplicabilityResult.LicensingStatusInfo.IsFullyFunctional(),
                licenseApplicabilityResult.LicensingStatusInfo.InvalidityReason);
            _licenseWizardViewModel.LicenseViewModelBase = licenseViewModel;
        }
    }
}
