/*
 * Holds dashboard license status for bound views and raises change notifications.
 * PropagateLicensingDetails copies a LicensingDetails snapshot through setters. Each setter raises
 * notifications for the computed properties it feeds: KeyStatus, Functionality, Status and
 * ExpirationInfo. These computed properties localize enum values through the resource provider
 * each time they are read. Until InvalidityReason is first assigned, Status reports a
 * fetching-data message.
 */
using System;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public class DashboardLicenseViewModel : ViewModelBase
    {
        string _additionalLicenseStatus;
        FunctionalityLevel _functionalityLevel;
        InvalidityReason _invalidityReason;
        uint _licensedMailboxNumber;
        bool _isFullyFunctional;
        bool _willExpireSoon;
        bool _willTicketExpireSoon;
        /// <summary>
        /// Stays false until the InvalidityReason setter first runs. Until then, Status shows the
        /// fetching message whatever the invalidity reason holds.
        /// </summary>
        bool _isLicensingStatusFetched;
        DateTime? _expirationDate;
        readonly string _licenseKeyExpiredMessage;
        readonly IResourceProvider _resourceProvider;

        #region ctor

        public DashboardLicenseViewModel(IResourceProvider resourceProvider,
            IResultPaneNavigationManager navigationManager,
            string header,
            string licenseKeyExpiredMessage,
            bool areNavigationCommandsAvailable)
        {
            AreNavigationCommandsAvailable = areNavigationCommandsAvailable;
            Header = header;
            _resourceProvider = resourceProvider;
            _licenseKeyExpiredMessage = licenseKeyExpiredMessage;
            // The command calls the navigation manager's NavigateToLicensePane when executed.
            LicenseSettingsActivator = new CommandSkeleton(navigationManager.NavigateToLicensePane);
        }

        #endregion

        #region public properties

        public bool IsFullyFunctional
        {
            get
            {
                return _isFullyFunctional;
            }
            set
            {
                if (value == _isFullyFunctional) return;
                _isFullyFunctional = value;
                // KeyStatus is computed from this flag, so bindings to it are refreshed as well.
                OnPropertyChanged("KeyStatus");
                OnThisPropertyChanged();
            }
        }

        /// <summary>
        /// Example: not fully functional gives Invalid whatever the reason. Fully functional with
        /// reason TicketExceptionRejected gives ExceptionRejected. Fully functional with any other
        /// reason gives Valid.
        /// </summary>
        public KeyStatus KeyStatus
        {
            get
            {
                if (!_isFullyFunctional)
                    return KeyStatus.Invalid;

                if (InvalidityReason != InvalidityReason.TicketExceptionRejected)
                    return KeyStatus.Valid;

                return KeyStatus.ExceptionRejected;
            }
        }

        public string Functionality
        {
            get
            {
                // KeyExpired shows the message given to the constructor. Every other level is
                // localized through a localizer dictionary that is built again on each read.
                if (_functionalityLevel == FunctionalityLevel.KeyExpired)
                    return _licenseKeyExpiredMessage;
                return new DictionaryBasedEnumValueLocalizer<FunctionalityLevel>(new FunctionalityLevelEnumLocalizer().GetLocalizedValuesDictionary(_resourceProvider))
                    .GetLocalizedString(_functionalityLevel);
            }
        }

        public string Status
        {
            get
            {
                // The ticket-refresh error takes priority over both the fetching message and the
                // localized reason, but only while the license is fully functional.
                if (WillTicketExpireSoon && IsFullyFunctional)
                    return _resourceProvider.GetString_Licensing_RefreshTicketErrorStatus();

                if (!_isLicensingStatusFetched)
                    return _resourceProvider.GetString_Licensing_FetchingData();

                return new DictionaryBasedEnumValueLocalizer<InvalidityReason>(new InvalidityReasonEnumLocalizer().GetLocalizedValuesDictionary(_resourceProvider))
                    .GetLocalizedString(InvalidityReason);
            }
        }

        public string ExpirationInfo
        {
            get
            {
                // A null date is passed as false plus DateTime.MinValue; the helper receives
                // presence and value separately.
                return LicensingLocalizationHelpers.GetExpirationDateString(_expirationDate != null, _expirationDate.GetValueOrDefault(DateTime.MinValue), _resourceProvider);
            }
        }

        public bool WillExpireSoon
        {
            get
            {
                return _willExpireSoon;
            }
            set
            {
                if (value == _willExpireSoon) return;
                _willExpireSoon = value;
                OnThisPropertyChanged();
            }
        }

        public uint LicensedMailboxNumber
        {
            get
            {
                return _licensedMailboxNumber;
            }
            set
            {
                if (value == _licensedMailboxNumber) return;
                _licensedMailboxNumber = value;
                OnThisPropertyChanged();
            }
        }

        public string AdditionalLicenseStatus
        {
            get
            {
                return _additionalLicenseStatus;
            }
            private set
            {
                if (value == _additionalLicenseStatus) return;
                _additionalLicenseStatus = value;
                OnThisPropertyChanged();
            }
        }

        #endregion

        #region navigation properties

        public string Header { get; }
        public ICommand LicenseSettingsActivator { get; }
        public bool AreNavigationCommandsAvailable { get; }

        #endregion

        #region public methods

        /// <summary>
        /// Each assignment raises its own notifications, so a single call can raise Status and
        /// KeyStatus changes more than once. Setters whose value is unchanged stay silent, except
        /// ExpirationDate, which notifies on every call.
        /// </summary>
        public void PropagateLicensingDetails(Common.Dashboard.LicensingDetails licensingDetails)
        {
            IsFullyFunctional = licensingDetails.LicenseIsFullyFunctional;
            FunctionalityLevel = licensingDetails.LicenseFunctionality;
            InvalidityReason = licensingDetails.LicenseStatus;
            ExpirationDate = licensingDetails.LicenseExpirationDate;
            WillExpireSoon = licensingDetails.WillLicenseExpireSoon;
            WillTicketExpireSoon = licensingDetails.WillTicketExpireSoon;
            LicensedMailboxNumber = licensingDetails.LicencedMailboxNumber;
            SetAdditionalLicenseStatus(licensingDetails.AdditionalLicenseStatus);
        }
        #endregion

        #region protected

        /// <summary>
        /// Has no getter and no equality check, so ExpirationInfo is re-announced on every
        /// assignment.
        /// </summary>
        protected DateTime? ExpirationDate
        {
            set
            {
                _expirationDate = value;
                OnPropertyChanged("ExpirationInfo");
            }
        }

        protected FunctionalityLevel FunctionalityLevel
        {
            set
            {
                if (_functionalityLevel == value) return;
                _functionalityLevel = value;
                OnPropertyChanged("Functionality");
            }
        }

        protected InvalidityReason InvalidityReason
        {
            private get
            {
                return _invalidityReason;
            }
            set
            {
                // The early return applies only after the first fetch. The first assignment always
                // marks the status fetched and raises Status and KeyStatus, even when the value
                // equals the field's default.
                if (_invalidityReason == value && _isLicensingStatusFetched) return;
                _invalidityReason = value;
                _isLicensingStatusFetched = true;
                OnPropertyChanged("Status");
                OnPropertyChanged("KeyStatus");
            }
        }

        protected bool WillTicketExpireSoon
        {
            private get
            {
                return _willTicketExpireSoon;
            }
            set
            {
                // Status depends on this flag together with IsFullyFunctional, so only Status is
                // re-announced.
                if (_willTicketExpireSoon == value) return;
                _willTicketExpireSoon = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// The enum is turned into text here. The AdditionalLicenseStatus setter then skips
        /// notification when the localized text is unchanged.
        /// </summary>
        protected void SetAdditionalLicenseStatus(Common.Dashboard.AdditionalLicenseStatus additionalLicenseStatus)
        {
            AdditionalLicenseStatus =
                AttributeBasedEnumValueLocalizer<Common.Dashboard.AdditionalLicenseStatus>.GetLocalizedValue(additionalLicenseStatus, _resourceProvider);
        }

        #endregion
    }
}
