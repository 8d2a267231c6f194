/*
 * Edits one scan-exclusion entry. Manual entries show their raw text, while AD-verified entries
 * show a value obtained through an AsyncAdObjectResolver. When resolving finishes, FormattedValue
 * is re-announced so the view shows the resolved text. Committing an addition replaces Model with
 * a new object holding the trimmed raw text.
 */
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker;
using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Enterprise.Configuration;

namespace Ui.Mmc.Implementation.Controls.AdObjectsEditableList
{
    public sealed class ScanExcludedUserViewModel : ItemViewModel<IScanExcludedItem>
    {
        private readonly AdObjectsEditableListViewModelArguments _arguments;
        private readonly AsyncAdObjectResolver      _asyncAdObjectResolver;

        public ScanExcludedUserViewModel ( AdObjectsEditableListViewModelArguments arguments )
        {
            _arguments = arguments;
            _asyncAdObjectResolver = new AsyncAdObjectResolver ( arguments.JobExecuter , arguments.DirectoryEntryFactory , arguments.SynchronizationContext , arguments.ResourceProvider );
            _asyncAdObjectResolver.ResolvingFinished += HandleResolvingFinished;

            RegisterChildViewModelThatChangeItemData ( this );
        }

        public string RawValue
        {
            get { return Model.RawExclusionValue; }
            set
            {
                Model.RawExclusionValue = value;
                OnPropertiesChanged ();
            }
        }

        public string FormattedValue
        {
            // For verified entries the displayed value comes from the resolver keyed by ItemGuid,
            // not from RawExclusionValue.
            get { return Model.IsAdVerified () ? _asyncAdObjectResolver.GetResolvingObjectValue ( Model.ItemGuid ) : Model.RawExclusionValue; }
        }

        public ScanExcludedItemType ScanExcludedItemType
        {
            // Unverified entries are Manual whatever their container flag is. Verified ones are
            // AdContainer or AdItem by IsContainer.
            get { return !Model.IsAdVerified () ? ScanExcludedItemType.Manual : Model.IsContainer ? ScanExcludedItemType.AdContainer : ScanExcludedItemType.AdItem; }
        }

        public override bool CanBeAdded
        {
            // A value made only of spaces and tabs, such as " \t ", passes the first check but
            // fails the second, so it cannot be added.
            get { return !string.IsNullOrEmpty ( RawValue ) && !string.IsNullOrEmpty ( RawValue.TrimRawExcludedValue () ); }
        }

        public override bool TryCommitAdding ()
        {
            // Adding builds a fresh model rather than keeping the edited one, and copies only the
            // trimmed raw value ("  a " becomes "a"). It always reports success.
            var addedUser = _arguments.SubsetTypeManager.CreateObject<IScanExcludedItem>();
            addedUser.RawExclusionValue = RawValue.TrimRawExcludedValue();
            Model = addedUser;
            return true;
        }

        public override void Revalidate ()
        {
            OnPropertiesChanged();
        }

        private void HandleResolvingFinished ()
        {
            InvokePropertyChanged(() => FormattedValue);
        }
    }
}
