/*
 * Final wizard page, showing the outcome held in the shared wizard state. A non-blank Error marks
 * failure and disables the Next button, whose text is the Add label.
 */
using System.Linq.Expressions;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    public sealed class LicenseResultViewModel : PageViewModel
    {
        private readonly IResourceProvider _resourceProvider;

        public LicenseResultViewModel(IResourceProvider resourceProvider, LicenseWizardViewModel licenseWizardViewModel)
        {
            _resourceProvider = resourceProvider;
            LicenseWizardViewModel = licenseWizardViewModel;
        }

        public bool IsErrorResult => LicenseWizardViewModel.Error.IsNotBlank();

        public override bool IsNextEnabled => !IsErrorResult;

        public override string NextCommandText => _resourceProvider.GetString_Common_Add();

        public LicenseWizardViewModel LicenseWizardViewModel { get; }

        public override void OnPageDisplayed()
        {
            // Error was set on an earlier page, so the flag and Next's CanExecute are refreshed
            // each time this page appears.
            InvokePropertyChanged(() => IsErrorResult);
            Wizard.NextCommand.RaiseCanExecuteChanged();
        }
    }
}
