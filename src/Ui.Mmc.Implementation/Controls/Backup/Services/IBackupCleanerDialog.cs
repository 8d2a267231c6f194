/*
 * Shows the backup cleaning dialog for objects matching a filter, in the given sort order.
 */
using BackupServices.ClientFacade;
using Enterprise.Backup.MetadataStore.MetadataFiltering;

namespace Ui.Mmc.Implementation.Controls.Backup.Services {
    public interface IBackupCleanerDialog {
        void ShowBackupCleanerDialog(MetadataFilteringExpression filteringExpression, SortingRule orderBy);
    }
}
