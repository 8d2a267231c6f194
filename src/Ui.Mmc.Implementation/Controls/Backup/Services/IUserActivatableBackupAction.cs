/*
 * Describes a backup action a user can start. It carries display data, a confirmation flag, a
 * performer that runs it, per-object execution, child actions, and completion and success
 * callbacks. BackupActionLauncher calls Execute once for each object.
 */
using System.Collections.Generic;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;

namespace Ui.Mmc.Implementation.Controls.Backup.Services {
    public interface IUserActivatableBackupAction {
        string LocalizedName { get; }
        string Description { get; }
        int IconIndex { get; }
        ITrackableAsyncOperationPerformer OperationPerformer { get; }
        bool ConfirmStartingExecution { get; }
        IEnumerable<IUserActivatableBackupAction> ChildrenActions { get; }
        bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData);
        void Execute(TypedQuarantineMetadata metadata);
        void ActionCompleted();
        void ActionSucceeded();
    }
}
