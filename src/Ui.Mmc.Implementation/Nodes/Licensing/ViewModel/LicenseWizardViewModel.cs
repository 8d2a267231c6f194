/*
 * Shared state of the add-license wizard: the mode, the activation key or file path, the error
 * text, and the preview view model. The pages read and write it in turn.
 */
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    public sealed class LicenseWizardViewModel : ViewModelBase
    {
        /// <summary>
        /// True selects activation key mode; false selects key file mode.
        /// </summary>
        private bool _useActivationKey;
        private string _activationKey;
        private string _error;
        private string _keyFilePathToLicense;

        public string KeyFilePath
        {
            get { return _keyFilePathToLicense; }
            set
            {
                _keyFilePathToLicense = value;
                OnThisPropertyChanged(() => KeyFilePath);
            }
        }

        public string ActivationKey
        {
            get { return _activationKey; }
            set
            {
                _activationKey = value;
                OnThisPropertyChanged(() => ActivationKey);
            }
        }

        public string Error
        {
            get { return _error; }
            set
            {
                _error = value;
                OnThisPropertyChanged(() => Error);
            }
        }

        public bool UseActivationKey
        {
            get { return _useActivationKey; }
            set
            {
                _useActivationKey = value;
                OnThisPropertyChanged(() => UseActivationKey);
            }
        }

        /// <summary>
        /// Set by the load page from the check result. Unlike the other properties, it raises no
        /// change notice.
        /// </summary>
        public LicenseViewModelBase LicenseViewModelBase { get; set; }
    }
}
