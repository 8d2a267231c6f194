/*
 * Holds one server's backup pane state: the reader that fetches items and the filter subset in
 * use. Replacing either with a different object raises the matching event. Both events start with
 * a no-op handler, so they can be raised when nothing has subscribed, and the reader starts as a
 * NullBackupReader rather than null.
 */
using System;
using Configuration.SecurityForExchange.Backup;
using Enterprise.Common;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    public sealed class BackupPaneModel
    {
        public event Action BackupReaderChanged = Actions.DoNothing;
        public event Action FiltersSubsetChanged = Actions.DoNothing;

        private IBackupReader _backupReader = new NullBackupReader();
        /// <summary>
        /// Stays null until first assigned; unlike the reader it has no placeholder value.
        /// </summary>
        private IUserFiltersListsForAllServersSubset _filters;

        public BackupPaneModel(string serverName)
        {
            ServerName = serverName;
        }

        public IBackupReader BackupReader
        {
            get => _backupReader;
            set
            {
                // Reference comparison: setting the same object again raises no event, while an
                // equal but distinct object does.
                if(ReferenceEquals(value, _backupReader))
                    return;

                _backupReader = value;
                BackupReaderChanged();
            }
        }

        public IUserFiltersListsForAllServersSubset Filters
        {
            get => _filters;
            set
            {
                if (ReferenceEquals(value, _filters))
                    return;

                _filters = value;
                FiltersSubsetChanged();
            }
        }

        public string ServerName { get; private set; }
    }
}
