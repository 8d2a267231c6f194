/*
 * Adds the awaiter-capable executer interface to the asynchronous command executer. Both
 * constructors only forward their arguments to the base; the shorter one takes no error presenter.
 */
using System;
using System.Windows.Input;

using Enterprise.Common;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;

namespace Ui.Mmc.Implementation.Commands
{
	public class AsyncCommandExecuterWithAwaiter : AsyncCommandExecuter, IAsyncCommandExecuterWithAwaiter
	{
		public AsyncCommandExecuterWithAwaiter(IUiJobExecuter uiJobExecuter, ICommand command, IJobExecuter executer, IGeneralErrorPresenter errorPresenter)
			: base(uiJobExecuter, command, executer, errorPresenter)
		{
		}

		public AsyncCommandExecuterWithAwaiter(IUiJobExecuter uiJobExecuter, ICommand command, IJobExecuter executer)
			: base(uiJobExecuter, command, executer)
		{
		}

		/// <summary>
		/// Hides the base GetAwaiter with new and returns the Action the base produces for the
		/// parameter, which may be null.
		/// </summary>
		public new Action GetAwaiter([NullIsOk] object parameter)
		{
			return base.GetAwaiter(parameter);
		}
	}
}
