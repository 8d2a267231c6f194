/*
 * Read-only key/value row for one backup object property, with a flag for values that may hold a
 * lot of data. The key passes through GetNotNull with its parameter name, while the value is
 * stored unchecked.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class BackupObjectSinglePropertyViewModel : ViewModelBase
    {
        public BackupObjectSinglePropertyViewModel(string key, string value, bool mayContainManyData = false)
        {
            Key = key.GetNotNull("key");
            Value = value;
            MayContainManyData = mayContainManyData;
        }

        public string Key { get; private set; }

        public string Value { get; private set; }

        public bool MayContainManyData { get; private set; }
    }
}
