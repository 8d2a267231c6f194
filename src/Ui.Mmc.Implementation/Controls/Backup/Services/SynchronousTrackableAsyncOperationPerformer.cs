/*
 * Runs an async operation's body on the calling thread with a tracker that never asks to stop,
 * then immediately runs the completion action the body returns, with no background work or
 * progress display.
 */
using System;

using Enterprise.Common;

using Enterprise.Common.Ui;

using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	public sealed class SynchronousTrackableAsyncOperationPerformer : ITrackableAsyncOperationPerformer
	{
		public SynchronousTrackableAsyncOperationPerformer(IGeneralErrorPresenter errorPresenter)
		{
			_errorPresenter = errorPresenter;
		}

		public void Execute(AsyncOperation asyncOperation)
		{
			try
			{
				// GetNotNull is handed a factory for a ContractViolationException to cover a null
				// completion action.
				var actionToComplete = asyncOperation.ExecuteOperationBody(new NullOperationTracker()).
					GetNotNull(() => new ContractViolationException("execution func returned null"));
				actionToComplete();
			}
			catch(Exception e)
			{
				// Failures from the body or the completion action go to the error presenter
				// instead of propagating, and the finally block still runs
				// SynchronouslyExecuteOnComplete.
				_errorPresenter.PresentError(e);
			}
			finally
			{
				asyncOperation.SynchronouslyExecuteOnComplete();
			}
		}

		private sealed class NullOperationTracker : IOperationTracker
		{
			public int TotalWork { get; set; }
			public int WorkProcessed { get; set; }
			public string CurrentStageCaption { get; set; }

			public bool ShouldStop
			{
				get
				{
					return false;
				}
			}
		}

		private readonly IGeneralErrorPresenter _errorPresenter;
	}
}
