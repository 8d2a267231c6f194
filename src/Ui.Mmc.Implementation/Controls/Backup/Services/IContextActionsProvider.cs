/*
 * Picks the context actions that apply to a given set of quarantine metadata objects.
 */
using BackupServices.ClientFacade.QuarantineBackupMetadata;

namespace Ui.Mmc.Implementation.Controls.Backup.Services {
    public interface IContextActionsProvider {
        ContextActions GetAppropriateActionsForObjects(TypedQuarantineMetadata[] objects);
    }
}
