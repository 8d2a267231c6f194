/*
 * Backs the picker page. Each entry sits in one of two lists, available or picked. The user moves
 * entries in bulk, by setting IsPicked and running a move command, or one at a time through each
 * entry's own command. Every move clears IsPicked. The page is invalid until at least one entry is
 * in the picked list. Each move command can run only while its source list has a flagged entry,
 * and entry property changes re-raise CanExecuteChanged on both.
 */
using Enterprise.Common.Localizing;
using Enterprise.Configuration;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel {
    public sealed class ProfileMembersPickerViewModel : PageViewModel {
        readonly IResourceProvider _resourceProvider;

        public ProfileMembersPickerViewModel(ICollection<PickableEntryViewModel> pickableEntries, IResourceProvider resourceProvider) {
            this._resourceProvider = resourceProvider;

            // The incoming collection is copied, so moves do not change the caller's list. All
            // entries start as available.
            this.PickableEntries = new ObservableCollection<PickableEntryViewModel>(pickableEntries);
            this.PickedEntries = new ObservableCollection<PickableEntryViewModel>();

            this.PickSelectedEntries = CreateMovingCommand(this.PickableEntries, this.PickedEntries);
            this.RemovePickedEntries = CreateMovingCommand(this.PickedEntries, this.PickableEntries);

            // Subscriptions cover only the entries present now, so an entry added to either list
            // later gets no move or CanExecute wiring.
            this.SetupReactionToEntryEvents();
        }

        public ObservableCollection<PickableEntryViewModel> PickableEntries { get; private set; }

        public ObservableCollection<PickableEntryViewModel> PickedEntries { get; private set; }

        public CommandSkeleton PickSelectedEntries { get; private set; }

        public CommandSkeleton RemovePickedEntries { get; private set; }

        public override ValidationResult ValidationInformation {
            get {
                // An empty picked list yields a failed result with a localized message.
                if (!this.PickedEntries.Any()) {
                    return new ValidationResult(_resourceProvider.GetString_Profile_WizardNoPickedEntries());
                }
                return ValidationResult.Valid;
            }
        }

        public string StepDescription {
            get {
                return _resourceProvider.GetString_Profile_WizardMembersPickerDescription();
            }
        }

        private static CommandSkeleton CreateMovingCommand(ICollection<PickableEntryViewModel> fromCollection, ICollection<PickableEntryViewModel> toCollection) {
            return new CommandSkeleton(() => MoveSelectedEntries(fromCollection, toCollection), () => HasSelectedEntries(fromCollection));
        }

        private static void MoveSelectedEntries(ICollection<PickableEntryViewModel> fromCollection, ICollection<PickableEntryViewModel> toCollection) {
            // Flagged entries are copied to a list first, because MoveEntry removes from the
            // source collection while it is being enumerated.
            var entriesToBeMoved = fromCollection.Where(item => item.IsPicked).ToList();
            foreach (var entry in entriesToBeMoved) {
                MoveEntry(fromCollection, toCollection, entry);
            }
        }

        private static void MoveEntry(ICollection<PickableEntryViewModel> fromCollection, ICollection<PickableEntryViewModel> toCollection, PickableEntryViewModel entry) {
            fromCollection.Remove(entry);
            // Clearing the flag before adding means a moved entry arrives unselected and does not
            // enable the opposite command.
            entry.IsPicked = false;
            toCollection.Add(entry);
        }

        private static bool HasSelectedEntries(IEnumerable<PickableEntryViewModel> collection) {
            return collection.Any(item => item.IsPicked);
        }

        private void SetupReactionToEntryEvents() {
            foreach (var entryViewModel in this.PickableEntries) {
                entryViewModel.MoveToTheOtherListRequested += () => this.MoveEntryToTheOtherList(entryViewModel);
                entryViewModel.PropertyChanged += (sender, args) => {
                    this.PickSelectedEntries.RaiseCanExecuteChanged();
                    this.RemovePickedEntries.RaiseCanExecuteChanged();
                };
            }
        }

        private void MoveEntryToTheOtherList(PickableEntryViewModel entry) {
            // The direction is chosen by membership: an entry in the available list goes to
            // picked, and anything else goes back to available.
            if (this.PickableEntries.Contains(entry)) {
                MoveEntry(this.PickableEntries, this.PickedEntries, entry);
            }
            else {
                MoveEntry(this.PickedEntries, this.PickableEntries, entry);
            }
        }
    }
}
