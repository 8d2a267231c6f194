// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel): licensing status consumers and key states.
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel
{
    public enum KeyStatus
    {
        Valid,
        Invalid,
        ExceptionRejected,
        Ok = Valid,
        Warning = ExceptionRejected,
        Error = Invalid
    }

    public interface ILicensingStatusConsumer
    {
        void UpdateLicensingStatus(LicensingStatusInfo2 licensingStatus);
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel
{
    using System;
    using System.IO;
    using Enterprise.Common.Licensing;
    using Enterprise.Common.Localizing;
    using Enterprise.Ui.Mmc.InputServices;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Enterprise.Ui.Mmc.Presentation.Commands;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    public abstract class LicenseViewModelBase : ViewModelBase
    {
        private readonly IResourceProvider _resourceProvider;
        private bool _isReadonly;

        protected LicenseViewModelBase(IRaisableCommand changeCommand, IRaisableCommand deleteCommand, IResourceProvider resourceProvider)
        {
            ChangeCommand = changeCommand;
            DeleteCommand = deleteCommand;
            _resourceProvider = resourceProvider;
        }

        public IRaisableCommand ChangeCommand { get; private set; }

        public IRaisableCommand DeleteCommand { get; private set; }

        public bool IsInstalled { get; private set; }

        public bool IsTicketInstalled { get; private set; }

        public KeyStatus Status { get; private set; }

        public string StatusText { get; private set; }

        public DateTime ExpirationDate { get; set; }

        public bool IsReadonly
        {
            get { return _isReadonly; }
            set
            {
                _isReadonly = value;
                OnPropertiesChanged();
            }
        }

        protected void UpdateKeyInformation(LicenseKeyInfo2 keyInfo, bool isTicketInstalled, KeyStatus status, InvalidityReason? invalidityReason)
        {
            IsInstalled = keyInfo.IsInstalled;
            IsTicketInstalled = isTicketInstalled;
            RefreshKeyStatus(status, invalidityReason.HasValue ? new InvalidityReasonEnumLocalizer().GetLocalizedValuesDictionary(_resourceProvider)[invalidityReason.Value] : string.Empty);
        }

        protected void RefreshKeyStatus(KeyStatus status, string statusText)
        {
            Status = status;
            StatusText = statusText;
            OnPropertiesChanged();
        }
    }

    public class LicenseViewModel : LicenseViewModelBase
    {
        public LicenseViewModel(string name, IRaisableCommand changeCommand, IRaisableCommand deleteCommand, IResourceProvider resourceProvider)
            : base(changeCommand, deleteCommand, resourceProvider)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void Update(LicenseKeyInfo2 keyInfo, bool isFullyFunctional, InvalidityReason invalidityReason)
        {
            ExpirationDate = keyInfo.ExpirationDate ?? DateTime.MaxValue;
            UpdateKeyInformation(keyInfo, keyInfo.IsInstalled && keyInfo.IsTicketInstalled, isFullyFunctional ? KeyStatus.Ok : KeyStatus.Error, invalidityReason);
        }
    }

    public interface ILicensingViewModel
    {
        LicenseViewModelBase ActiveLicense { get; }

        bool IsReadonly { set; }
    }

    public abstract class LicensingViewModelBase : ViewModelBase, ILicensingStatusConsumer
    {
        public event Action StatusUpdated = delegate { };

        public virtual bool IsReadonly
        {
            set { }
        }

        protected virtual bool CanAddOrChangeAdditionalKey
        {
            get { return true; }
        }

        public void UpdateLicensingStatus(LicensingStatusInfo2 licensingStatus)
        {
            UpdateLicenses(licensingStatus);
            StatusUpdated();
        }

        protected abstract void UpdateLicenses(LicensingStatusInfo2 licensingStatus);
    }

    public sealed class LicensingViewModel : LicensingViewModelBase, ILicensingViewModel
    {
        private readonly LicenseViewModel _activeLicense;
        private readonly LicenseViewModel _additionalLicense;

        public LicensingViewModel(LicensingUiServices uiServices, Func<bool> isChangeAllowed, IResourceProvider resourceProvider)
        {
            _activeLicense = new LicenseViewModel(string.Empty, new CommandSkeleton(uiServices.ChangeActiveLicense, isChangeAllowed), new CommandSkeleton(uiServices.DeleteActiveLicense, isChangeAllowed), resourceProvider);
            Func<bool> isAdditionalChangeAllowed = () => isChangeAllowed() && CanAddOrChangeAdditionalKey;
            _additionalLicense = new LicenseViewModel(string.Empty, null, new CommandSkeleton(uiServices.DeleteAdditionalLicense, isAdditionalChangeAllowed), resourceProvider);
        }

        public LicenseViewModelBase ActiveLicense
        {
            get { return _activeLicense; }
        }

        public LicenseViewModelBase AdditionalLicense
        {
            get { return _additionalLicense; }
        }

        public override bool IsReadonly
        {
            set
            {
                _activeLicense.IsReadonly = value;
                _additionalLicense.IsReadonly = value;
            }
        }

        protected override void UpdateLicenses(LicensingStatusInfo2 licensingStatus)
        {
            _activeLicense.Update(licensingStatus.ActiveKey, licensingStatus.IsFullyFunctional(), licensingStatus.InvalidityReason);
            _additionalLicense.Update(licensingStatus.AdditionalKey, licensingStatus.IsFullyFunctional(), licensingStatus.InvalidityReason);
        }
    }

    public class AllLicensesViewModel : ViewModelBase
    {
        public AllLicensesViewModel(ILicensingViewModel baseLicenses)
        {
            BaseLicenses = baseLicenses;
        }

        public ILicensingViewModel BaseLicenses { get; private set; }

        public virtual bool IsReadonly
        {
            set { BaseLicenses.IsReadonly = value; }
        }
    }

    public interface ILicensingUiServices
    {
        void RequestLicenseFilePath(Action<string> onSelected);
    }

    public class LicensingUiServices : ILicensingUiServices
    {
        private readonly IFilePathRequester _openFileDialog;
        private readonly ITrackableAsyncOperationPerformer _operationPerformer;
        private readonly IUserNotifier _userNotifier;
        private readonly IResourceProvider _resourceProvider;
        private readonly IConfirmationRequester _confirmationRequester;
        private readonly Func<string> _getDeleteActiveKeyQuestion;
        private readonly Func<string> _getDeleteAdditionalKeyQuestion;

        public LicensingUiServices(IFilePathRequester openFileDialog, ITrackableAsyncOperationPerformer operationPerformer, IUserNotifier userNotifier, IResourceProvider resourceProvider,
            ILicensingProvider licensingProvider, IConfirmationRequester confirmationRequester, Func<string> getDeleteActiveKeyQuestion, Func<string> getDeleteAdditionalKeyQuestion)
        {
            _openFileDialog = openFileDialog;
            _operationPerformer = operationPerformer;
            _userNotifier = userNotifier;
            _resourceProvider = resourceProvider;
            LicensingProvider = licensingProvider;
            _confirmationRequester = confirmationRequester;
            _getDeleteActiveKeyQuestion = getDeleteActiveKeyQuestion;
            _getDeleteAdditionalKeyQuestion = getDeleteAdditionalKeyQuestion;
        }

        public event Action LicensingChanged = delegate { };

        protected ILicensingProvider LicensingProvider { get; private set; }

        public virtual void ChangeActiveLicense()
        {
            RequestLicenseFilePath(ChangeActiveLicense);
        }

        public void ChangeActiveLicense(string keyFilePath)
        {
            OperateLicensing(() => LicensingProvider.ApplyKeyFile(File.ReadAllBytes(keyFilePath)));
        }

        public void DeleteActiveLicense()
        {
            _confirmationRequester.RequestConfirmation(_getDeleteActiveKeyQuestion(), () => OperateLicensing(LicensingProvider.RemoveActiveKey));
        }

        public void DeleteAdditionalLicense()
        {
            _confirmationRequester.RequestConfirmation(_getDeleteAdditionalKeyQuestion(), () => OperateLicensing(() =>
            {
                LicensingProvider.RemoveAdditionalKey();
                return new LicenseOperationResult(LicenseOperationStatusCode.Ok);
            }));
        }

        public virtual void RefreshActivationKey()
        {
        }

        public void RequestLicenseFilePath(Action<string> onSelected)
        {
            _openFileDialog.RequestFilePath(onSelected);
        }

        protected void OperateLicensing(Func<LicenseOperationResult> operation)
        {
            _operationPerformer.Execute(new AsyncOperation(string.Empty, tracker =>
            {
                var result = operation();
                return () =>
                {
                    if (result.StatusCode != LicenseOperationStatusCode.Ok)
                    {
                        _userNotifier.ShowError(new LicenseOperationStatusCodeEnumLocalizer().GetLocalizedValuesDictionary(_resourceProvider)[result.StatusCode]);
                    }
                    LicensingChanged();
                };
            }));
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls
{
    using System;
    using System.Windows.Forms;
    using Enterprise.Common.Logging;
    using Enterprise.Ui.Mmc.Presentation.Dialogs;
    using Enterprise.Ui.Mmc.Presentation.InputServices;
    using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    public class AddDataWizardPresenter<T>
    {
        private readonly Func<T, WizardPageDescriptor[]> _createPages;
        private readonly Func<object, DialogResult> _showDialog;
        private readonly UserNotifier _userNotifier;
        private readonly IComponentLogger<NavigationWindowViewModelEvents> _logger;

        public AddDataWizardPresenter(Func<T, WizardPageDescriptor[]> createPages, Func<object, DialogResult> showDialog, UserNotifier userNotifier, IComponentLogger<NavigationWindowViewModelEvents> logger)
        {
            _createPages = createPages;
            _showDialog = showDialog;
            _userNotifier = userNotifier;
            _logger = logger;
        }

        public void PresentAddDataWizard(T data, Action onFinished)
        {
            var closer = new WizardCloser();
            var wizard = new NavigationWindowViewModel(new NavigationWindowViewModelArguments(_userNotifier, closer, _createPages(data), null, null, _logger));
            wizard.MoveToFirstPage();
            _showDialog(wizard);
            if (closer.Result == DialogResult.OK)
            {
                onFinished();
            }
        }

        private sealed class WizardCloser : Dialogs.Closers.IDialogCloser
        {
            public DialogResult Result { get; private set; }

            public void CloseWithResult(DialogResult result)
            {
                Result = result;
            }
        }
    }

    public interface IErrorViewModelPresenter
    {
        void ReportError(ErrorViewModel error);
    }

    public sealed class MessageBoxErrorViewModelPresenter : IErrorViewModelPresenter
    {
        private readonly IUserNotifier _userNotifier;

        public MessageBoxErrorViewModelPresenter(IUserNotifier userNotifier)
        {
            _userNotifier = userNotifier;
        }

        public void ReportError(ErrorViewModel error)
        {
            _userNotifier.ShowError(error.Message + Environment.NewLine + error.SuggestedUserActions);
        }
    }
}
