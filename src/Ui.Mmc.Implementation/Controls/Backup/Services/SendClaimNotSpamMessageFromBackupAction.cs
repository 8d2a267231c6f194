/*
 * A backup action that reports one antispam object as not spam. Execute opens a request dialog
 * prefilled with the sender address stored in local configuration and with the message headers.
 * When the dialog's callback runs, the send runs under the concrete
 * TrackableAsyncOperationPerformer. The reply-to address is first written back to configuration,
 * so the next request is prefilled with it. The success callback fires only when the send block
 * has run to its end.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using System.Collections.Generic;
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;
    using Enterprise.Common;
    using Enterprise.Common.Localizing;
    using Enterprise.Configuration;
    using Enterprise.Ui.Mmc;
    using Enterprise.Ui.Mmc.InputServices;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Enterprise.Ui.Mmc.Presentation.Dialogs;
    using global::Configuration.SecurityForExchange.Backup;
    using Quarantine.Backup.MVVM;
    using Resources.Strings;
    using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

    public class SendClaimNotSpamMessageFromBackupAction : UserActivatableBackupActionBase
    {
        /// <summary>
        /// Collects the reply-to address from the user through a ClaimNotSpamRequestEditingObject.
        /// </summary>
        private readonly IEntityRequester<ClaimNotSpamRequestEditingObject> _senderAddressRequester;
        /// <summary>
        /// Supplies the stored sender address and receives the updated one.
        /// </summary>
        private readonly IConfigurationManager _localConfigurationManager;
        /// <summary>
        /// A separate performer from the base class's operationPerformer; its Execute(caption,
        /// action) overload runs the send.
        /// </summary>
        private readonly TrackableAsyncOperationPerformer _asyncOperationPerformer;
        /// <summary>
        /// Called once after each send that runs to completion.
        /// </summary>
        private readonly System.Action _onSendSucceeded;

        public SendClaimNotSpamMessageFromBackupAction(
            IResourceProvider resourceProvider,
            ITrackableAsyncOperationPerformer operationPerformer,
            IConfirmationRequester confirmationRequester,
            IBackupedObjectActionsExecuter backupedObjectActionsExecuter,
            IEntityRequester<ClaimNotSpamRequestEditingObject> senderAddressRequester,
            IConfigurationManager localConfigurationManager,
            TrackableAsyncOperationPerformer asyncOperationPerformer,
            System.Action onSendSucceeded)
            : base(
                ResourcesStringsResourceProviderHelper.GetString_Backup_ClaimNotSpam(resourceProvider),
                ResourcesStringsResourceProviderHelper.GetString_Backup_ClaimNotSpamDescription(
                    resourceProvider),
                Icons.ClaimNotSpam,
                resourceProvider,
                operationPerformer,
                confirmationRequester,
                backupedObjectActionsExecuter)
        {
            _senderAddressRequester = senderAddressRequester;
            _localConfigurationManager = localConfigurationManager;
            _asyncOperationPerformer = asyncOperationPerformer;
            _onSendSucceeded = onSendSucceeded;
        }

        public override bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData)
        {
            // Only a selection of exactly one antispam object that qualifies for claim-not-spam
            // analysis is accepted.
            return StockApplicabilityTesters.IsExactlyOneAntispamObjectSuitableForClaimNotSpamAnalysis(objectsData);
        }

        public override void Execute(TypedQuarantineMetadata metadata)
        {
            // The callback receives the edited object. The initial object given as the second
            // argument is built before the dialog opens.
            _senderAddressRequester.Request(
                editingObject =>
                    {
                        // The flag is read right after Execute returns. It is true only if the
                        // send block reached its last line, so a throwing send leaves it false and
                        // skips _onSendSucceeded.
                        bool sendSucceeded = false;
                        _asyncOperationPerformer.Execute(
                            ResourceProvider.GetString_Backup_SendNotSpam_Agreement_DialogCaption(),
                            () =>
                                {
                                    SendMessage(metadata, editingObject.ReplyToAddress);
                                    sendSucceeded = true;
                                });

                        if (sendSucceeded)
                        {
                            _onSendSucceeded();
                        }
                    },
                    new ClaimNotSpamRequestEditingObject(GetStoredSenderAddress(), metadata.Payload.Headers));
        }

        private string GetStoredSenderAddress()
        {
            // The settings subset is loaded on each request, so the most recently saved address is
            // the one prefilled.
            ISendClaimNotSpamSettingsSubset settings = _localConfigurationManager.Load<ISendClaimNotSpamSettingsSubset>();
            return settings.SenderAddress;
        }

        private void SendMessage(TypedQuarantineMetadata metadata, string replyToAddress)
        {
            // The address is stored before sending, so it stays saved even if the send afterwards
            // throws.
            _localConfigurationManager.Modify<ISendClaimNotSpamSettingsSubset>(subset =>
                subset.SenderAddress = replyToAddress);

            BackupedObjectActionsExecuter.SendClaimNotSpamObjectForAnalysis(metadata, replyToAddress);
        }
    }
}
