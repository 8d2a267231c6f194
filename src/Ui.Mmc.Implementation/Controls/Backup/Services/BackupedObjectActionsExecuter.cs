/*
 * Carries out actions on quarantined backup objects against the server named in each object's
 * metadata. GetObjectStream reads one object through that host's presentation service. Deletion
 * and every send operation go through ExecuteRemoteBackupAction, which groups metadata by host
 * name and calls an action with the host and each metadata id. The deleting and sending lambdas
 * resolve the deleter or sender from the IBackupConnector on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Enterprise.Common;
using Enterprise.Common.Collections;
using BackupServices.ClientFacade;
using QuarantineMetadata = BackupServices.ClientFacade.QuarantineBackupMetadata.TypedQuarantineMetadata;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	public sealed class BackupedObjectActionsExecuter : IBackupedObjectActionsExecuter
	{

		#region Constructors / Destructors

		public BackupedObjectActionsExecuter(IBackupConnector backupConnector)
		{
			_backupConnector = backupConnector;
		}


		#endregion
		#region Public Methods

		public Stream GetObjectStream(QuarantineMetadata objectMetadata)
		{
			var backupPresentation = _backupConnector.GetBackupPresentation(objectMetadata.Payload.ServerHostName);
			return backupPresentation.GetObjectStream(objectMetadata.MetadataId);
		}

		public void DeleteObjects(IEnumerable<QuarantineMetadata> objectMetadatas)
		{
			ExecuteRemoteBackupAction(objectMetadatas, (hostname, metadataId) =>
			{
				// The deleter is resolved once per object id, not once per host.
				var backupObjectDeleter = _backupConnector.GetBackupObjectDeleter(hostname);
				backupObjectDeleter.DeleteMetadata(metadataId);
			});
		}

		public void SendObjectForAnalysis(QuarantineMetadata objectMetadata)
		{
			ExecuteRemoteBackupSendingAction(objectMetadata, (backupObjectSender, metadataId) => backupObjectSender.SendObjectForAnalysis(metadataId));
		}

		public void SendObjectToRecipients(QuarantineMetadata objectMetadata)
		{
			ExecuteRemoteBackupSendingAction(objectMetadata, (backupObjectSender, metadataId) => backupObjectSender.SendObjectToRecipients(metadataId));
		}

		public void SendClaimNotSpamObjectForAnalysis(QuarantineMetadata objectMetadata, string replyToAddress)
		{
			ExecuteRemoteBackupSendingAction(objectMetadata, (backupObjectSender, metadataId) => backupObjectSender.SendClaimNotSpamObjectForAnalysis(metadataId, replyToAddress));
		}

		public void SendObjectToCustomAddresses(QuarantineMetadata objectMetadata, string recipientsAddresses, string subject, string itemDescription)
		{
			ExecuteRemoteBackupSendingAction(objectMetadata,
				(backupObjectSender, metadataId) => backupObjectSender.SendObjectToCustomAddresses(metadataId, recipientsAddresses, subject, itemDescription));
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Groups keep the order in which host names first appear. Example: objects on hosts A, B,
		/// A form group A with two ids and then group B with one, giving three action calls. An
		/// empty sequence makes no calls.
		/// </summary>
		private static void ExecuteRemoteBackupAction(IEnumerable<QuarantineMetadata> objectMetadatas, Action<string, long> remoteBackupAction)
		{
			foreach (var metadataGroup in objectMetadatas.GroupBy(metadata => metadata.Payload.ServerHostName))
			{
				var serverHostname = metadataGroup.Key;
				metadataGroup.Select(metadata => metadata.MetadataId).ForEach(metadataId => remoteBackupAction(serverHostname, metadataId));
			}
		}

		private void ExecuteRemoteBackupSendingAction(QuarantineMetadata objectMetadata, Action<IBackupObjectSender, long> remoteBackupSendingAction)
		{
			// Wrapping the single metadata in a one-element sequence reuses the grouping path, so
			// the action runs exactly once, for that object's host.
			ExecuteRemoteBackupAction(CollectionExtensions.Yield(objectMetadata), 
				(hostname, metadataId) =>
				{
					var backupObjectSender = _backupConnector.GetBackupObjectSender(hostname);
					remoteBackupSendingAction(backupObjectSender, metadataId);
				});
		}

		#endregion
		#region Private Fields

		private readonly IBackupConnector _backupConnector;

		#endregion
	}
}
