/*
 * Supplies an IBackupPresentation on request.
 */
using BackupServices.ClientFacade;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel {
    public interface IBackupPresentationProvider {
        IBackupPresentation GetBackupPresentation();
    }
}
