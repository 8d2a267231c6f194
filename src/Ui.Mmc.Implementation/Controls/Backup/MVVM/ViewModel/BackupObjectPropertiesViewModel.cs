/*
 * Holds the key/value rows describing one backup object, plus a cancel command that is assigned
 * from outside. The rows are stored exactly as given. Change notification for the command is
 * raised only when a different instance is assigned.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class BackupObjectPropertiesViewModel : ViewModelBase, ICancelableViewModel
    {
        /// <summary>
        /// Backing field for CancelCommand, despite its name; it is written only through that
        /// property's setter.
        /// </summary>
        private ICommand _closeCommand;

        public BackupObjectPropertiesViewModel(ICollection<BackupObjectSinglePropertyViewModel> values)
        {
            Values = values;
        }

        public ICollection<BackupObjectSinglePropertyViewModel> Values { get; private set; }

        public ICommand CancelCommand
        {
            get
            {
                return _closeCommand;
            }
            set
            {
                // Reference comparison means reassigning the same command object raises no
                // notification.
                if (ReferenceEquals(value, _closeCommand))
                {
                    return;
                }

                _closeCommand = value;
                InvokePropertyChanged(() => CancelCommand);
            }
        }
    }
}
