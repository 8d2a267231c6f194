/*
 * Presents one installed activation key. Update takes the key and its dates, sets the key's status
 * through the base class, formats the dates, and marks a warning when the ticket is close to
 * expiry. The ticket refresh status subset must be assigned before an Update that finds the ticket
 * expiring, because the error text reads its last status code. After each Update, the refresh
 * command re-checks whether it can run and all properties are announced as changed.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ui.Mmc.Common.Dashboard;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    public sealed class ActivationKeyViewModel : LicenseViewModelBase
    {
        /// <summary>
        /// Supplies LastStatusCode for the refresh error text. It stays null until it is assigned
        /// through ActivationTicketRefreshStatusSubset.
        /// </summary>
        private IActivationTicketRefreshStatusSubset _activationTicketRefreshStatusSubset;
        private string _lastTicketRefreshDate;
        private string _lastTicketRefreshError;
        private readonly IResourceProvider _resourceProvider;

        public ActivationKeyViewModel(IRaisableCommand changeCommand, IRaisableCommand deleteCommand, IRaisableCommand refreshCommand, ICommand navigateToProfileDashboard, IResourceProvider resourceProvider)
            : base(changeCommand, deleteCommand, resourceProvider)
        {
            _resourceProvider = resourceProvider;
            NavigateToProfileDashboard = navigateToProfileDashboard;
            RefreshCommand = refreshCommand;
        }

        public string ActivationDateTime { get; private set; }

        public IRaisableCommand RefreshCommand { get; }

        public string LastTicketRefreshDate
        {
            get { return _lastTicketRefreshDate; }
            set
            {
                _lastTicketRefreshDate = value;
                OnThisPropertyChanged(() => LastTicketRefreshDate);
            }
        }

        public string LastTicketRefreshError
        {
            get { return _lastTicketRefreshError; }
            set
            {
                _lastTicketRefreshError = value;
                OnThisPropertyChanged(() => LastTicketRefreshError);
            }
        }

        public bool IsTicketExpiring { get; private set; }

        public IActivationTicketRefreshStatusSubset ActivationTicketRefreshStatusSubset
        {
            get { return _activationTicketRefreshStatusSubset; }
            set
            {
                _activationTicketRefreshStatusSubset = value;
                OnThisPropertyChanged(() => ActivationTicketRefreshStatusSubset);
            }
        }

        public ICommand NavigateToProfileDashboard { get; }

        public void Update(
            LicenseKeyInfo2 keyInfo,
            DateTime activationDate,
            DateTime expirationDate,
            bool isKeyFullyFunctional,
            InvalidityReason? invalidityReason,
            bool checkTicketExpiration,
            int daysTillTicketExpiration)
        {
            // The base status is set first so that the expiry warning below can replace it.
            UpdateKeyInformation(keyInfo,
                keyInfo.IsActivationTicketInstalled(),
                GetStatus(isKeyFullyFunctional, invalidityReason),
                invalidityReason);

            ActivationDateTime = activationDate.ToShortDateString();
            ExpirationDate = expirationDate;

            // This is false whenever checkTicketExpiration is false, whatever the day count. The
            // wizard preview passes false with Int32.MaxValue, so no warning appears there.
            IsTicketExpiring = checkTicketExpiration && LicensingHelper.WillTicketExpireSoon(daysTillTicketExpiration);

            LastTicketRefreshDate = GetLastTicketRefreshDateString(keyInfo.CreationDate);

            // The warning replaces only the status of a fully functional key; an Error status from
            // GetStatus is left as it is. This branch is the only place the subset is read, so it
            // must be set by then.
            if (IsTicketExpiring && isKeyFullyFunctional)
            {
                RefreshKeyStatus(KeyStatus.Warning, _resourceProvider.GetString_Licensing_RefreshTicketErrorStatus());
                LastTicketRefreshError = GetLastTicketRefreshErrorString(daysTillTicketExpiration);
            }

            // The refresh command's CanExecute may depend on the new state, so bound controls are
            // told to check it again.
            RefreshCommand.RaiseCanExecuteChanged();

            // ActivationDateTime and IsTicketExpiring have plain setters that raise nothing, so
            // this call is what tells views they changed.
            OnPropertiesChanged();
        }

        /// <summary>
        /// Returns Error when the key is not fully functional. Otherwise it returns Warning only
        /// for the hardware-mismatch reason, and Ok for any other reason or null. Example: true
        /// with null gives Ok, true with the mismatch gives Warning, and false with any reason
        /// gives Error.
        /// </summary>
        private static KeyStatus GetStatus(
            bool isKeyFullyFunctional,
            InvalidityReason? invalidityReason = null)
        {
            if (!isKeyFullyFunctional)
                return KeyStatus.Error;

            if (invalidityReason != InvalidityReason.ActivationTicketDoesNotMatchAdministratorHardware)
                return KeyStatus.Ok;

            return KeyStatus.Warning;
        }

        /// <summary>
        /// Formats only the date part of the ticket creation date into the localized "last refresh"
        /// text.
        /// </summary>
        private string GetLastTicketRefreshDateString(DateTime ticketCreateDate)
        {
            return _resourceProvider.GetString_Licensing_LastTicketRefreshDate(ticketCreateDate.ToShortDateString());
        }

        private string GetLastTicketRefreshErrorString(int daysTillTicketExpiration)
        {
            return _resourceProvider.GetRefreshTicketErrorStatus(_activationTicketRefreshStatusSubset.LastStatusCode, daysTillTicketExpiration);
        }
    }
}
