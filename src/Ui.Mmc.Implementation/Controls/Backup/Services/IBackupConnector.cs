/*
 * Gives per-host access to backup presentation, object deletion and object sending, each selected
 * by host name.
 */
using BackupServices.ClientFacade;

namespace Ui.Mmc.Implementation.Controls.Backup.Services {
    public interface IBackupConnector {
        IBackupPresentation GetBackupPresentation(string hostName);
        IBackupObjectDeleter GetBackupObjectDeleter(string hostName);
        IBackupObjectSender GetBackupObjectSender(string hostName);
    }
}
