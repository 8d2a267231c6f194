/*
 * Holds one database's status for a dashboard tile: whether it is healthy, details of the last
 * failed update, the last update time and its bases issue date. It also exposes a caption and a
 * bindable command for opening update settings. The mutable status properties raise
 * PropertyChanged only when the value actually changes. Equality looks only at that status, so a
 * caller can compare two snapshots to tell whether the displayed state is different.
 */
using System;
using System.Linq.Expressions;
using Enterprise.Common;
using Enterprise.Common.Aop;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using JetBrains.Annotations;
using Ui.Mmc.Implementation.Nodes.Updater.ViewModel;
using System.Windows.Input;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public sealed class DashboardDatabaseStatusViewModel : ViewModelBase, IEquatable<DashboardDatabaseStatusViewModel>
    {
        #region Constructors
        /// <summary>
        /// Name, caption and the navigation flag are fixed here. The Action is wrapped in a
        /// CommandSkeleton so the view can bind to it as an ICommand. IsInGoodState,
        /// LastUpdateFailureDetails and DateOfLastUpdate start at their defaults (false, null,
        /// null) until set.
        /// </summary>
        public DashboardDatabaseStatusViewModel([NotEmpty] string name, [NotEmpty] string updateSettingsCommandCaption, Action updateSettingsActivator, BasesIssueDateViewModel basesIssueDateViewModel, DashboardDatabaseType databaseType, bool areNavigationCommandsAvailable)
        {
            AreNavigationCommandsAvailable = areNavigationCommandsAvailable;
            BasesIssueDateViewModel = basesIssueDateViewModel;
            Name = name;
            UpdateSettingsCommandCaption = updateSettingsCommandCaption;
            UpdateSettingsActivator = new CommandSkeleton(updateSettingsActivator);
            DatabaseType = databaseType;
        }
        #endregion

        #region Properties

        public BasesIssueDateViewModel BasesIssueDateViewModel { get; set; }

        [NotNull]
        public string Name { get; private set; }

        private bool _isInGoodState;
        public bool IsInGoodState
        {
            get { return _isInGoodState; }
            set
            {
                // Returning early when the value is unchanged keeps bindings from refreshing on
                // repeated identical assignments; the other setters follow the same pattern.
                if (value == _isInGoodState)
                {
                    return;
                }

                _isInGoodState = value;
                InvokePropertyChanged(() => IsInGoodState);
            }
        }

        private string _lastUpdateFailureDetails;
        public string LastUpdateFailureDetails
        {
            get { return _lastUpdateFailureDetails; }
            set
            {
                if (value == _lastUpdateFailureDetails)
                {
                    return;
                }

                _lastUpdateFailureDetails = value;
                InvokePropertyChanged(() => LastUpdateFailureDetails);
            }
        }

        private DateTime? _dateOfLastUpdate;
        public DateTime? DateOfLastUpdate
        {
            get { return _dateOfLastUpdate; }
            set
            {
                // Nullable comparison: two nulls are equal, while null against a date is unequal,
                // so the first assignment of a date, or clearing it, still raises the
                // notification.
                if (value == _dateOfLastUpdate)
                {
                    return;
                }

                _dateOfLastUpdate = value;
                InvokePropertyChanged(() => DateOfLastUpdate);
            }
        }

        private DashboardDatabaseType _databaseType;
        public DashboardDatabaseType DatabaseType
        {
            get { return _databaseType; }
            set
            {
                if (value == _databaseType)
                {
                    return;
                }

                _databaseType = value;
                InvokePropertyChanged(() => DatabaseType);
            }
        }

        [NotNull]
        public string UpdateSettingsCommandCaption { get; private set; }

        [NotNull]
        public ICommand UpdateSettingsActivator { get; private set; }

        public bool AreNavigationCommandsAvailable { get; private set; }

        #endregion Properties

        #region Equality

        /// <summary>
        /// Only the health flag, failure details, last update date and the issue date from
        /// BasesIssueDateViewModel are compared. Name, DatabaseType, caption, command and
        /// AreNavigationCommandsAvailable are ignored, so two databases with different names but
        /// the same status compare equal.
        /// </summary>
        public bool Equals(DashboardDatabaseStatusViewModel other)
        {
            // ReSharper disable once ConvertIfStatementToReturnStatement Compound statement is easier to read here.
            if (other != null &&
                _isInGoodState == other._isInGoodState &&
                _lastUpdateFailureDetails == other._lastUpdateFailureDetails &&
                _dateOfLastUpdate == other._dateOfLastUpdate &&
                BasesIssueDateViewModel.BaseIssueDateUtc == other.BasesIssueDateViewModel.BaseIssueDateUtc)
            {
                return true;
            }

            return false;
        }

        #endregion Equality
    }
}
