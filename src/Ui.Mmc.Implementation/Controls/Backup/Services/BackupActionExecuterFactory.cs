/*
 * Wraps a user-selectable backup action as a WPF ICommand. The factory only binds three things
 * into a BackupActionLauncher: the action, a getter for the current metadata objects and the
 * resource provider. On Execute, the launcher checks confirmation and then hands a cancellable
 * async operation to the action's performer, together with ActionCompleted. That operation
 * re-reads the objects and applies the action to each one while reporting progress. When it
 * returns, it yields a callback that calls ActionSucceeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using BackupServices.ClientFacade;
using Enterprise.Ui.Mmc;
using QuarantineBackupMetadata = BackupServices.ClientFacade.QuarantineBackupMetadata;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	public sealed class BackupActionExecuterFactory : IBackupActionExecuterFactory
	{
		#region Constructors, Destructors

		public BackupActionExecuterFactory(IResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
		}
		#endregion
		#region Public Methods
		public ICommand CreateCommand(
			IUserActivatableBackupAction backupAction,
			System.Func<IEnumerable<QuarantineBackupMetadata.TypedQuarantineMetadata>> objectsGetter)
		{
			return new BackupActionLauncher(backupAction, objectsGetter, _resourceProvider);
		}

		#endregion

		#region Private Fields

		private readonly IResourceProvider _resourceProvider;

		#endregion
	}

	public sealed class BackupActionLauncher : ICommand
	{
		#region Constructors, Destructors

		public BackupActionLauncher(IUserActivatableBackupAction action, 
			System.Func<IEnumerable<QuarantineBackupMetadata.TypedQuarantineMetadata>> objectsGetter,
			IResourceProvider resourceProvider)
		{
			_action = action;
			_objectsGetter = objectsGetter;
			_resourceProvider = resourceProvider;
		}
		#endregion
		#region Public Methods

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "parameter")]
		public bool CanExecute([NullIsOk] object parameter)
		{
			// Ignores the command parameter and re-runs the objects getter on every query, so
			// enablement follows the current object set.
			return _action.CanExecute(_objectsGetter.Invoke());
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "parameter")]
		public void Execute([NullIsOk] object parameter)
		{
			// Read before anything else; a false value starts no operation and invokes no
			// callbacks.
			if (!_action.ConfirmStartingExecution)
			{
				return;
			}

			// A null performer is a contract violation and throws. The operation is titled with
			// the product name and allows cancellation, which ExecuteActionForRequiredObjects
			// observes through ShouldStop.
			Guard.GetNotNull(_action.OperationPerformer, () => new ContractViolationException(@"IUserActivatableBackupAction.OperationPerformer should be not null.")).Execute(
				new AsyncOperation(
					_resourceProvider.GetString_Common_ProductName(),
					DoAction,
					_action.ActionCompleted) { CancellationMode = OperationCancellationMode.Allowed });
		}

		public event System.EventHandler CanExecuteChanged = Actions.DoNothing;

		#endregion

		#region Private Methods

		private void ExecuteActionForRequiredObjects(IOperationTracker operationTracker)
		{
			ReportPreparingForOperation(operationTracker);

			// The objects are read here, when the operation runs, and materialised once, so the
			// count and the loop see the same set. A null result is treated like an empty one.
			var objectIds = _objectsGetter.Invoke()?.ToArray();

			if (objectIds is null || !objectIds.Any())
			{
				ReportNothingToDo(operationTracker);
				return;
			}

			ReportDoingOperationOnObjects(operationTracker);

			// Progress runs from 0 to the object count. For example, with 5 objects and a stop
			// requested after the third, WorkProcessed ends at 3 out of 5.
			operationTracker.TotalWork = objectIds.Length;
			operationTracker.WorkProcessed = 0;
			var processedObjectCount = 0;

			// ShouldStop is checked before each object, so cancellation lets the current Execute
			// finish and skips the rest.
			foreach (var objectId in objectIds.TakeWhile(_ => !operationTracker.ShouldStop))
			{
				_action.Execute(objectId);
				operationTracker.WorkProcessed = ++processedObjectCount;
			}
		}

		private void ReportPreparingForOperation(IOperationTracker operationTracker)
		{
			operationTracker.CurrentStageCaption = _resourceProvider.GetString_Backup_BackupOperationsPreparing(_action.Description);
		}

		private void ReportNothingToDo(IOperationTracker operationTracker)
		{
			operationTracker.CurrentStageCaption = _resourceProvider.GetString_Backup_BackupOperationsNothingToDo(_action.Description);
		}

		private void ReportDoingOperationOnObjects(IOperationTracker operationTracker)
		{
			operationTracker.CurrentStageCaption = _action.Description;
		}

		/// <summary>
		/// The returned Action is the success callback. It calls ActionSucceeded even when nothing
		/// was found or the loop stopped early. If an Execute call throws, no callback is returned.
		/// </summary>
		private System.Action DoAction(IOperationTracker operationTracker)
		{
			ExecuteActionForRequiredObjects(operationTracker);
			return () => _action.ActionSucceeded();
		}
		#endregion
		#region Private Fields

		private readonly IUserActivatableBackupAction _action;
		private readonly System.Func<IEnumerable<QuarantineBackupMetadata.TypedQuarantineMetadata>> _objectsGetter;
		private readonly IResourceProvider _resourceProvider;

		#endregion
	}
}
