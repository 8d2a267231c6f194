/*
 * A backup action that deletes backed-up objects. It is offered for any non-empty selection and
 * asks the user to confirm, with Yes as the default button. Each Execute call deletes the one
 * metadata record it is given through the executer inherited from UserActivatableBackupActionBase.
 * The title, description and icon come from resource strings and Icons.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using System.Collections.Generic;
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;
    using Enterprise.Common.Localizing;
    using Enterprise.Ui.Mmc;
    using Enterprise.Ui.Mmc.InputServices;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Quarantine.Backup.MVVM;
    using Resources.Strings;
    using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

    public class DeleteObjectFromBackupAction : UserActivatableBackupActionBase
    {
        /// <summary>
        /// All the injected services go straight to the base class. This class reaches them through
        /// the inherited ConfirmationRequester, ResourceProvider and BackupedObjectActionsExecuter
        /// members.
        /// </summary>
        public DeleteObjectFromBackupAction(
            IResourceProvider resourceProvider,
            ITrackableAsyncOperationPerformer operationPerformer,
            IConfirmationRequester confirmationRequester,
            IBackupedObjectActionsExecuter backupedObjectActionsExecuter)
            : base(
                ResourcesStringsResourceProviderHelper.GetString_Backup_DeleteObject(resourceProvider),
                ResourcesStringsResourceProviderHelper.GetString_Backup_DeleteObjectDescription(
                    resourceProvider),
                Icons.DeleteObject,
                resourceProvider,
                operationPerformer,
                confirmationRequester,
                backupedObjectActionsExecuter)
        {
        }

        /// <summary>
        /// Every read of this property shows a new prompt, so reading it twice asks the user twice.
        /// The value is the user's answer.
        /// </summary>
        public override bool ConfirmStartingExecution
        {
            get
            {
                return ConfirmationRequester.RequestConfirmation(
                    ResourceProvider.GetString_Backup_ConfirmDeletingObjectMessage(),
                    ConfirmationDefaultMessageBoxButton.Yes);
            }
        }

        /// <summary>
        /// Any selection with at least one object qualifies, not only a single object.
        /// </summary>
        public override bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData)
        {
            return StockApplicabilityTesters.IsNotEmpty(objectsData);
        }

        public override void Execute(TypedQuarantineMetadata metadata)
        {
            // The executer takes a collection, so the single record is wrapped in a one-element
            // array.
            BackupedObjectActionsExecuter.DeleteObjects(new[] { metadata });
        }
    }
}
