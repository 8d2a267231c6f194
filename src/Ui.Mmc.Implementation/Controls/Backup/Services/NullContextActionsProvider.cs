/*
 * Returns the shared ContextActions.Empty for any selection, including null or empty arrays, so
 * its ActionsList is empty.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using BackupServices.ClientFacade.QuarantineBackupMetadata;

    public sealed class NullContextActionsProvider : IContextActionsProvider
    {
        public ContextActions GetAppropriateActionsForObjects(TypedQuarantineMetadata[] objects)
        {
            return ContextActions.Empty;
        }
    }
}
