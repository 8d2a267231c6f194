/*
 * One server entry in the picker lists, with a Name, a DisplayName for the view and an IsPicked
 * selection flag. MoveToTheOtherList raises an event that the owning picker handles by moving the
 * entry to the other list.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using System.Windows.Input;

namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel {
    public class PickableEntryViewModel : ViewModelBase {
        bool _isPicked;

        public PickableEntryViewModel(string name, string displayName) {
            Guard.CheckNotEmpty(name, "name");
            Guard.CheckNotEmpty(displayName, "displayName");

            this.Name = name;
            this.DisplayName = displayName;
            this.MoveToTheOtherList = new CommandSkeleton(
                () => this.MoveToTheOtherListRequested());
        }

        /// <summary>
        /// Initialized with DoNothing, so the event has a handler before any subscriber attaches.
        /// </summary>
        public event Action MoveToTheOtherListRequested = Actions.DoNothing;

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public bool IsPicked {
            get { return this._isPicked; }
            set {
                // Skipping unchanged values avoids a redundant PropertyChanged, which the picker
                // turns into CanExecuteChanged on both move commands. InvalidateRequerySuggested
                // makes WPF recheck commands bound through CommandManager.
                if (value == this._isPicked) {
                    return;
                }

                this._isPicked = value;
                this.InvokePropertyChanged(() => IsPicked);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ICommand MoveToTheOtherList { get; private set; }
    }
}
