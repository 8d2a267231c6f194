/*
 * A backup action that forwards one backed-up object to addresses the user enters. Execute opens a
 * request dialog prefilled with blank recipients, a default subject from resources and a
 * description built from the object's fields. When the dialog's callback runs, the send runs under
 * the concrete TrackableAsyncOperationPerformer, and the success callback fires only if the send
 * block ran to its end. The description comes from a temporary QuarantineGridItemViewModel that
 * formats the metadata with the regional settings. AppendIfRequired writes one line per non-blank
 * field.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;
    using Enterprise.Common;
    using Enterprise.Common.Localizing;
    using Enterprise.Ui.Mmc.InputServices;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Enterprise.Ui.Mmc.Presentation.Dialogs;
    using Quarantine.Backup.MVVM;
    using Resources.Strings;
    using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

    public class SendToCustomAddressesBackupAction : UserActivatableBackupActionBase
    {
        /// <summary>
        /// Used only to build the view model that formats the description fields.
        /// </summary>
        private readonly IFormatProvider _regionalSettingsProvider;
        private readonly IEntityRequester<SendToCustomAddressesRequestEditingObject> _dataRequester;
        /// <summary>
        /// A separate performer from the base class's operationPerformer; its Execute(caption,
        /// action) overload runs the send.
        /// </summary>
        private readonly TrackableAsyncOperationPerformer _asyncOperationPerformer;
        /// <summary>
        /// Called once after each send that runs to completion.
        /// </summary>
        private readonly Action _onSendSucceeded;

        public SendToCustomAddressesBackupAction(
            IResourceProvider resourceProvider,
            IFormatProvider regionalSettingsProvider,
            ITrackableAsyncOperationPerformer operationPerformer,
            IConfirmationRequester confirmationRequester,
            IBackupedObjectActionsExecuter backupedObjectActionsExecuter,
            IEntityRequester<SendToCustomAddressesRequestEditingObject> dataRequester,
            TrackableAsyncOperationPerformer asyncOperationPerformer,
            Action onSendSucceeded)
            : base(
                ResourcesStringsResourceProviderHelper.GetString_Backup_SendToCustomAddresses(resourceProvider),
                ResourcesStringsResourceProviderHelper.GetString_Backup_SendToCustomAddressesDescription(
                    resourceProvider),
                Icons.ClaimNotSpam,
                resourceProvider,
                operationPerformer,
                confirmationRequester,
                backupedObjectActionsExecuter)
        {
            _regionalSettingsProvider = regionalSettingsProvider;
            _dataRequester = dataRequester;
            _asyncOperationPerformer = asyncOperationPerformer;
            _onSendSucceeded = onSendSucceeded;
        }

        public override bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData)
        {
            // Forwarding handles exactly one selected object.
            return StockApplicabilityTesters.IsExactlyOneObject(objectsData);
        }

        public override void Execute(TypedQuarantineMetadata metadata)
        {
            // The second argument holds the initial values. The callback gets the edited object,
            // so any changes the user makes to recipients, subject or description are what get
            // sent.
            _dataRequester.Request(
                editingObject =>
                    {
                        // The flag is read right after Execute returns. It stays false if
                        // SendObjectToCustomAddresses throws, and then _onSendSucceeded is
                        // skipped.
                        bool sendSucceeded = false;
                        _asyncOperationPerformer.Execute(
                            ResourceProvider.GetString_Backup_SendToCustomAddresses_OperationInProgressDialogCaption(),
                            () =>
                                {
                                    BackupedObjectActionsExecuter.SendObjectToCustomAddresses(
                                        metadata,
                                        editingObject.RecipientsAddresses,
                                        editingObject.Subject,
                                        editingObject.ItemDescription);
                                    sendSucceeded = true;
                                });

                        if (sendSucceeded)
                        {
                            _onSendSucceeded();
                        }
                    },
                new SendToCustomAddressesRequestEditingObject(
                    string.Empty,
                    ResourceProvider.GetString_Backup_SendToCustomAddresses_DefaultSubject(),
                    GetDefaultItemDescription(metadata)));
        }

        private string GetDefaultItemDescription(TypedQuarantineMetadata metadata)
        {
            // The view model only serves here as a formatter, so the description uses the same
            // formatted strings that QuarantineGridItemViewModel exposes for this metadata.
            var tempConverter = new QuarantineGridItemViewModel(metadata, ResourceProvider, _regionalSettingsProvider);
            var builder = new StringBuilder();
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_From(), tempConverter.FromAddress);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_To(), tempConverter.ToAddresses);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_Cc(), tempConverter.CcAddresses);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_Subject(), tempConverter.Subject);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_TimeSent(), tempConverter.TimeSent);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_TimeReceived(), tempConverter.TimeReceived);

            // A blank line separates the sender and time group from the threat group. It is added
            // even when every field above was blank, so the text can begin with an empty line.
            builder.AppendLine();

            AppendIfRequired(builder, ResourceProvider.GetString_Backup_Threat(), tempConverter.Threat);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_ObjectName(), tempConverter.ObjectName);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_Verdict(), tempConverter.Verdict);

            // Separates the threat group from the source, location and size fields that follow.
            builder.AppendLine();

            AppendIfRequired(builder, ResourceProvider.GetString_Backup_Component(), tempConverter.Source);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_ObjectType(), tempConverter.Type);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_Path(), tempConverter.Path);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_MessageId(), tempConverter.MessageId);

            AppendIfRequired(builder, ResourceProvider.GetString_Backup_ServerHostName(), tempConverter.ServerHostName);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_ClusterName(), tempConverter.ClusterName);
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_EngineDatabaseCreationTime(), tempConverter.EngineDatabaseCreationTime);

            // The formatted size is always the last line when present.
            AppendIfRequired(builder, ResourceProvider.GetString_Backup_Size(), tempConverter.FormattedSize);

            return builder.ToString();
        }

        private void AppendIfRequired(StringBuilder builder, string key, string value)
        {
            if (value.IsNotBlank())
            {
                builder.AppendLine(key + ResourceProvider.GetString_Common_Colon() + " " + value);
            }
        }
    }
}
