/*
 * Groups child backup actions under one entry that counts as applicable whenever at least one of
 * its children applies to the selected objects. The children are held by the base class and read
 * through ChildrenActions.
 */
using System.Collections.Generic;
using System.Linq;

using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;

using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    public class UserActivatableCompositeBackupAction : UserActivatableBackupActionBase
    {
        /// <summary>
        /// The children go straight to the base, which exposes them through ChildrenActions.
        /// </summary>
        public UserActivatableCompositeBackupAction(string localizedName, string description, int iconIndex,
            IResourceProvider resourceProvider, ITrackableAsyncOperationPerformer operationPerformer,
            IConfirmationRequester confirmationRequester, IBackupedObjectActionsExecuter backupedObjectActionsExecuter,
            IEnumerable<IUserActivatableBackupAction> children)
            : base(localizedName, description, iconIndex, resourceProvider, operationPerformer, confirmationRequester, backupedObjectActionsExecuter, children)
        {
        }

        public override bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData)
        {
            // Any stops at the first child that can run, so later children are not asked; with no
            // children the result is false.
            return ChildrenActions.Any(child => child.CanExecute(objectsData));
        }

        public override void Execute(TypedQuarantineMetadata metadata)
        {
        }
    }
}
