/*
 * A backup action that re-sends backed-up objects to their recipients. It is offered for any
 * non-empty selection and asks the user to confirm, with Yes as the default button. Each Execute
 * call passes the one metadata record it is given to the inherited executer.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using System.Collections.Generic;
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;
    using Enterprise.Common.Localizing;
    using Enterprise.Ui.Mmc.InputServices;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Quarantine.Backup.MVVM;
    using Resources.Strings;
    using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

    public sealed class SendObjectToRecipientsFromBackupAction : UserActivatableBackupActionBase
    {
        public SendObjectToRecipientsFromBackupAction(
            IResourceProvider resourceProvider,
            ITrackableAsyncOperationPerformer operationPerformer,
            IConfirmationRequester confirmationRequester,
            IBackupedObjectActionsExecuter backupedObjectActionsExecuter)
            : base(
                ResourcesStringsResourceProviderHelper.GetString_Backup_SendObjectToRecipients(resourceProvider),
                ResourcesStringsResourceProviderHelper.GetString_Backup_SendObjectToRecipientsDescription(
                    resourceProvider),
                Icons.ResendObject,
                resourceProvider,
                operationPerformer,
                confirmationRequester,
                backupedObjectActionsExecuter)
        {
        }

        /// <summary>
        /// Every read of this property shows a new prompt, and the value is the user's answer.
        /// </summary>
        public override bool ConfirmStartingExecution
        {
            get
            {
                return ConfirmationRequester.RequestConfirmation(ResourceProvider.GetString_Backup_SendToRecipientsConfirmation(), ConfirmationDefaultMessageBoxButton.Yes);
            }
        }

        public override bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData)
        {
            // Unlike the single-object actions, any count above zero qualifies.
            return StockApplicabilityTesters.IsNotEmpty(objectsData);
        }

        public override void Execute(TypedQuarantineMetadata metadata)
        {
            // Only the metadata is passed, so this action chooses no address list of its own.
            BackupedObjectActionsExecuter.SendObjectToRecipients(metadata);
        }
    }
}
