/*
 * A backup action that submits a backed-up object for analysis through the inherited executer,
 * using the ClaimNotSpam icon. StockApplicabilityTesters.ObjectsForAnalysis decides which
 * selections qualify. ConfirmStartingExecution is not overridden here, so no prompt of this
 * class's own is shown. Each Execute call submits the one metadata record it is given and shows no
 * result message.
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

    public sealed class SendObjectForAnalysisBackupAction : UserActivatableBackupActionBase
    {
        public SendObjectForAnalysisBackupAction(
            IResourceProvider resourceProvider,
            ITrackableAsyncOperationPerformer operationPerformer,
            IConfirmationRequester confirmationRequester,
            IBackupedObjectActionsExecuter backupedObjectActionsExecuter)
            : base(
                ResourcesStringsResourceProviderHelper.GetString_Backup_SendObjectForAnalysis(resourceProvider),
                ResourcesStringsResourceProviderHelper.GetString_Backup_SendObjectForAnalysisDescription(
                    resourceProvider),
                Icons.ClaimNotSpam,
                resourceProvider,
                operationPerformer,
                confirmationRequester,
                backupedObjectActionsExecuter)
        {
        }

        public override bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData)
        {
            return StockApplicabilityTesters.ObjectsForAnalysis(objectsData);
        }

        public override void Execute(TypedQuarantineMetadata metadata)
        {
            BackupedObjectActionsExecuter.SendObjectForAnalysis(metadata);
        }
    }
}
