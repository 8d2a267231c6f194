/*
 * Declares the operations on objects identified by their quarantine metadata: reading one object's
 * content as a stream, deleting several at once, and four ways of sending a single object. Two of
 * the send operations also take address and text arguments.
 */
using System.Collections.Generic;
using System.IO;
using QuarantineMetadata = BackupServices.ClientFacade.QuarantineBackupMetadata.TypedQuarantineMetadata;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	public interface IBackupedObjectActionsExecuter
	{
		Stream GetObjectStream(QuarantineMetadata objectMetadata);

		void DeleteObjects(IEnumerable<QuarantineMetadata> objectMetadatas);

		void SendObjectForAnalysis(QuarantineMetadata objectMetadata);

		void SendObjectToRecipients(QuarantineMetadata objectMetadata);

		void SendClaimNotSpamObjectForAnalysis(QuarantineMetadata objectMetadata, string replyToAddress);

		void SendObjectToCustomAddresses(QuarantineMetadata objectMetadata, string recipientsAddresses, string subject, string itemDescription);
	}
}
