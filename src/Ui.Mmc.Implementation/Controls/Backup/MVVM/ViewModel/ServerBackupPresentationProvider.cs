/*
 * Implements IBackupPresentationProvider by returning, on every call, the same IBackupPresentation
 * instance it was constructed with. It does no creation or lookup of its own.
 */
using BackupServices.ClientFacade;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed class ServerBackupPresentationProvider : IBackupPresentationProvider
    {
        private readonly IBackupPresentation _backupPresentation;

        public ServerBackupPresentationProvider(IBackupPresentation backupPresentation)
        {
            _backupPresentation = backupPresentation;
        }

        public IBackupPresentation GetBackupPresentation()
        {
            return _backupPresentation;
        }
    }
}
