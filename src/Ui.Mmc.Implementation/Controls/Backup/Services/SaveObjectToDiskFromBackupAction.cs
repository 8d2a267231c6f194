/*
 * A backup action that writes one backed-up object to a file the user picks. Execute first warns
 * about a possible virus threat, then shows a save dialog whose suggested name and extension
 * depend on the object's type; a blank path ends the action silently. The save runs as a tracked
 * async operation. The object stream is copied into a temporary file in 4096-byte blocks, checking
 * the tracker's stop flag before each block, and only an uninterrupted copy replaces the
 * destination file. Afterwards a message box reports whether the object was saved.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;
    using Enterprise.Common;
    using Enterprise.Common.IO;
    using Enterprise.Common.Localizing;
    using Enterprise.Common.Utilities;
    using Enterprise.Ui.Mmc;
    using Enterprise.Ui.Mmc.InputServices;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Microsoft.ManagementConsole.Advanced;
    using Quarantine.Backup.MVVM;
    using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

    public sealed class SaveObjectToDiskFromBackupAction : UserActivatableBackupActionBase
    {
        /// <summary>
        /// Shows both the save-file dialog and the message box with the result.
        /// </summary>
        private readonly IDialogPresenter _dialogPresenter;
        /// <summary>
        /// A separate performer from the operationPerformer passed to the base class; the save
        /// operation runs on this one.
        /// </summary>
        private readonly ITrackableAsyncOperationPerformer _asyncOperationPerformer;

        public SaveObjectToDiskFromBackupAction(
            IResourceProvider resourceProvider,
            ITrackableAsyncOperationPerformer operationPerformer,
            IConfirmationRequester confirmationRequester,
            IBackupedObjectActionsExecuter backupedObjectActionsExecuter,
            IDialogPresenter dialogPresenter,
            ITrackableAsyncOperationPerformer asyncOperationPerformer)
            : base(
                ResourcesStringsResourceProviderHelper.GetString_Backup_SaveObjectToDisk(resourceProvider),
                ResourcesStringsResourceProviderHelper.GetString_Backup_SaveObjectToDiskDescription(
                    resourceProvider),
                Icons.SaveToDisk,
                resourceProvider,
                operationPerformer,
                confirmationRequester,
                backupedObjectActionsExecuter)
        {
            _dialogPresenter = dialogPresenter;
            _asyncOperationPerformer = asyncOperationPerformer;
        }

        public override bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData)
        {
            // Saving handles exactly one selected object.
            return StockApplicabilityTesters.IsExactlyOneObject(objectsData);
        }

        public override void Execute(TypedQuarantineMetadata metadata)
        {
            // The path comes back empty when the user declines the warning or cancels the dialog.
            string destinationFilePath = GetFilePathFromUser(ResourceProvider.GetString_Backup_ObjectStreamFilePathDialogTitle(), metadata);
            if (destinationFilePath.IsNotBlank())
            {
                SaveObjectToDisk(metadata, destinationFilePath, TryGetObjectStreamAndSaveItToDesignatedFile);
            }
        }

        private string GetFilePathFromUser(string filePathDialogTitle, TypedQuarantineMetadata metadata)
        {
            // The warning's default button is No, so only an explicit Yes continues. Declining
            // returns an empty path before any dialog is built.
            if (!ConfirmationRequester.RequestConfirmation(
                ResourceProvider.GetString_Backup_ConfirmSavingObjectFromBackupToDiskWithPotentialVirusThreat(),
                ConfirmationDefaultMessageBoxButton.No))
            {
                return string.Empty;
            }

            string result = string.Empty;
            SaveFileDialog saveFileDialog = CreateSaveFileDialog(filePathDialogTitle, metadata);
            // Only DialogResult.OK yields the chosen file name; any other result leaves the empty
            // string.
            if (_dialogPresenter.ShowDialog(saveFileDialog) == DialogResult.OK)
            {
                result = saveFileDialog.FileName;
            }

            return result;
        }

        private void SaveObjectToDisk(TypedQuarantineMetadata metadata, string destinationFilePath, Func<TypedQuarantineMetadata, string, IOperationTracker, bool> saveAction)
        {
            // The work lambda performs the save and picks the message text. The Action it returns
            // shows that text in a message box, with the Information icon for both outcomes.
            _asyncOperationPerformer.Execute(new AsyncOperation(
                ResourceProvider.GetString_Backup_SaveObjectToDisk(),
                operationTracker =>
                    {
                        bool objectWasSaved = saveAction(metadata, destinationFilePath, operationTracker);
                        string resultingMessage = objectWasSaved
                                            ? ResourceProvider.GetString_Backup_SaveObjectToDiskSucceded()
                                            : ResourceProvider.GetString_Backup_ObjectWasNotSavedToDisk();

                        return () =>
                        {
                            _dialogPresenter.ShowDialog(new MessageBoxParameters
                            {
                                Caption = ResourceProvider.GetString_Backup_SaveObjectToDisk(),
                                Text = resultingMessage,
                                Buttons = MessageBoxButtons.OK,
                                Icon = MessageBoxIcon.Information
                            });
                        };
                    })
            {
                // The copy code also polls operationTracker.ShouldStop itself, so a stop request
                // that is seen in time leaves the destination file untouched.
                CancellationMode = OperationCancellationMode.RollbackAfterOperationCompletion
            });
        }

        private static SaveFileDialog CreateSaveFileDialog(string filePathDialogTitle, TypedQuarantineMetadata metadata)
        {
            string defaultExtension;
            string suggestedFileName;
            // Smtp suggests the subject plus ".eml", and Sms the subject plus ".txt". Ips keeps
            // the object's own name and extension, so "report.pdf" gives DefaultExt "pdf". Any
            // other type throws InvalidEnumValueException before a dialog exists.
            switch (metadata.Payload.Type)
            {
                case MetadataType.Smtp:
                    defaultExtension = "eml";
                    suggestedFileName = metadata.Payload.Subject + ".eml";
                    break;
                case MetadataType.Sms:
                    defaultExtension = "txt";
                    suggestedFileName = metadata.Payload.Subject + ".txt";
                    break;
                case MetadataType.Ips:
                    suggestedFileName = metadata.Payload.ObjectName;
                    defaultExtension = GetFileExtensionWithoutDot(suggestedFileName);
                    break;
                default:
                    throw new InvalidEnumValueException(metadata.Payload.Type);
            }

            // CheckFileExists false allows a new file name, and CheckPathExists requires the
            // folder to exist. AddExtension appends DefaultExt when the user types none. The
            // suggested name has invalid file-name characters replaced with '_'.
            return new SaveFileDialog
            {
                Title = filePathDialogTitle,
                CheckFileExists = false,
                CheckPathExists = true,
                AddExtension = true,
                DefaultExt = defaultExtension,
                FileName = suggestedFileName.ReplaceInvalidFileNameChars('_'),
                Filter = CreateDefaultFilter(defaultExtension)
            };
        }

        /// <summary>
        /// GetNotNull is given a ContractViolationException factory for a null stream. The using
        /// block disposes the source stream whether or not copying happens. If a stop was already
        /// requested, the method returns false without copying.
        /// </summary>
        private bool TryGetObjectStreamAndSaveItToDesignatedFile(TypedQuarantineMetadata metadata, string destinationFilePath, IOperationTracker operationTracker)
        {
            using (Stream sourceStream = 
                BackupedObjectActionsExecuter.GetObjectStream(metadata).GetNotNull(() => new ContractViolationException("BackupedObjectActionsExecuter.GetObjectStream() should not return null.")))
            {
                return !operationTracker.ShouldStop && CopySourceStreamToDestinationFileOrDoNothingIfCancelled(sourceStream, destinationFilePath, operationTracker);
            }
        }

        private static bool CopySourceStreamToDestinationFileOrDoNothingIfCancelled(Stream source, string destinationFilePath, IOperationTracker operationTracker)
        {
            // Copying into a temporary file first means that a stopped copy never touches the
            // destination path.
            using (var tempFileHolder = new TempFileHolder())
            {
                // The temp stream is closed at the end of this block, before File.Copy reads the
                // temp file.
                using (FileStream stream = tempFileHolder.OpenStream())
                {
                    CopySourceStreamToDestinationStream(operationTracker, source, stream);
                }

                // A stop during the copy leaves the temp file partial and returns false, so the
                // user is told the object was not saved.
                if (operationTracker.ShouldStop)
                {
                    return false;
                }

                // File.Copy without an overwrite flag throws if the target exists, so any existing
                // file is deleted first. File.Delete does not throw when the file is absent.
                File.Delete(destinationFilePath);
                File.Copy(tempFileHolder.Filename, destinationFilePath);
            }

            return true;
        }

        /// <summary>
        /// A stop check comes before every read, and a stop returns without flushing. The loop ends
        /// after a read returns 0, which writes nothing. For example, a 10000-byte source read in
        /// full blocks takes reads of 4096, 4096, 1808 and then 0.
        /// </summary>
        private static void CopySourceStreamToDestinationStream(IOperationTracker operationTracker, Stream source, Stream destination)
        {
            const int defaultBlockLength = 4096;
            var block = new byte[defaultBlockLength];
            int readCount;
            do
            {
                if (operationTracker.ShouldStop)
                {
                    return;
                }

                readCount = source.Read(block, 0, defaultBlockLength);
                destination.Write(block, 0, readCount);
            } while (readCount > 0);

            // Reached only when the copy ran to the end of the source.
            destination.Flush();
        }

        /// <summary>
        /// Path.GetExtension gives ".pdf" for "report.pdf", and the dot is stripped to "pdf". A
        /// name without an extension gives "". A null result is turned into "".
        /// </summary>
        private static string GetFileExtensionWithoutDot(string fileName)
        {
            var fileExtension = Path.GetExtension(fileName) ?? string.Empty;
            const string PrefixToRemove = ".";
            return fileExtension.StartsWith(PrefixToRemove, StringComparison.Ordinal)
                ? fileExtension.Remove(0, PrefixToRemove.Length)
                : fileExtension;
        }

        /// <summary>
        /// The text before the bar is what the dialog shows and the text after it is the pattern.
        /// For example, "eml" gives "*.eml|*.eml", and an empty extension falls back to all files.
        /// </summary>
        private static string CreateDefaultFilter(string extension)
        {
            const string AllFilesFilter = "*.*|*.*";
            return string.IsNullOrEmpty(extension) ? AllFilesFilter : string.Format("*.{0}|*.{0}", extension);
        }
    }
}
