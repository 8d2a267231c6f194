/*
 * Base for backup actions a user can trigger on quarantined objects. It stores the display data,
 * services and child actions it is given, and leaves CanExecute and Execute to subclasses. Callers
 * report the outcome through ActionCompleted and ActionSucceeded, which raise the matching events.
 * The operation performer is public, while the resource provider, confirmation requester and
 * executer are visible only to subclasses.
 */
using System;
using System.Collections.Generic;

using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;

using Enterprise.Common;
using Enterprise.Common.Aop;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	public abstract class UserActivatableBackupActionBase : IUserActivatableBackupAction
	{
		/// <summary>
		/// Chains to the full constructor with an empty child array, so actions built this way have
		/// a non-null, empty ChildrenActions.
		/// </summary>
		protected UserActivatableBackupActionBase([NotEmpty] string localizedName, [NotEmpty] string description,
			int iconIndex, IResourceProvider resourceProvider, ITrackableAsyncOperationPerformer operationPerformer, IConfirmationRequester confirmationRequester, IBackupedObjectActionsExecuter backupedObjectActionsExecuter) :
			this(localizedName, description, iconIndex, resourceProvider, operationPerformer, confirmationRequester, backupedObjectActionsExecuter, new IUserActivatableBackupAction[0])
		{
		}

		protected UserActivatableBackupActionBase([NotEmpty] string localizedName, [NotEmpty] string description,
			int iconIndex, IResourceProvider resourceProvider, ITrackableAsyncOperationPerformer operationPerformer,
			IConfirmationRequester confirmationRequester, IBackupedObjectActionsExecuter backupedObjectActionsExecuter,
            IEnumerable<IUserActivatableBackupAction> children)
		{
			LocalizedName = localizedName;
			Description = description;
			IconIndex = iconIndex;
			ResourceProvider = resourceProvider;
			OperationPerformer = operationPerformer;
			ConfirmationRequester = confirmationRequester;
			BackupedObjectActionsExecuter = backupedObjectActionsExecuter;
			// The sequence is stored as given, so a lazy sequence is enumerated again each time
			// ChildrenActions is read.
			ChildrenActions = children;
		}

		public string LocalizedName { get; private set; }
		public string Description { get; private set; }
		public int IconIndex { get; private set; }
		public ITrackableAsyncOperationPerformer OperationPerformer { get; private set; }

		/// <summary>
		/// Defaults to true; subclasses may override it to return false.
		/// </summary>
		public virtual bool ConfirmStartingExecution { get { return true; } }

		public abstract bool CanExecute(IEnumerable<TypedQuarantineMetadata> objectsData);
		public abstract void Execute(TypedQuarantineMetadata metadata);

		public IEnumerable<IUserActivatableBackupAction> ChildrenActions { get; private set; }

        /// <summary>
        /// Only raises the event; the base keeps no record of whether an action has completed or
        /// succeeded.
        /// </summary>
        public void ActionCompleted()
        {
            BackupActionCompleted();
        }

        public void ActionSucceeded()
        {
            BackupActionSucceeded();
        }

		/// <summary>
		/// Both events start with a do-nothing handler, so raising them with no subscribers does
		/// not throw.
		/// </summary>
		public event Action BackupActionCompleted = Actions.DoNothing;
        public event Action BackupActionSucceeded = Actions.DoNothing;

		protected IResourceProvider ResourceProvider { get; private set; }
		protected IConfirmationRequester ConfirmationRequester { get; private set; }
		protected IBackupedObjectActionsExecuter BackupedObjectActionsExecuter { get; private set; }
	}
}
