/*
 * Base for commands that forward every member to a wrapped async command executer. Operation
 * events are added to and removed from the wrapped command directly. CanExecuteChanged, by
 * contrast, is re-raised from this object, so its handlers see the wrapper as sender. Subclasses
 * pass in their inner executer and can run it without a parameter through the protected Execute.
 */
using System;

using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;

namespace Ui.Mmc.Implementation.Commands {
    public class DelegatingAsyncCommand : IAsyncCommandExecuterWithAwaiter
    {
        private readonly IAsyncCommandExecuterWithAwaiter _asyncCommandExecuter;

        public event EventHandler CanExecuteChanged = Actions.DoNothing;
        public event Action OperationStarted {
            add { _asyncCommandExecuter.OperationStarted += value; }
            remove { _asyncCommandExecuter.OperationStarted -= value; }
        }

        public event Action<Exception> OperationFailed {
            add { _asyncCommandExecuter.OperationFailed += value; }
            remove { _asyncCommandExecuter.OperationFailed -= value; }
        }

        public event Action OperationCompleted {
            add { _asyncCommandExecuter.OperationCompleted += value; }
            remove { _asyncCommandExecuter.OperationCompleted -= value; }
        }

        protected DelegatingAsyncCommand(IAsyncCommandExecuterWithAwaiter asyncCommandExecuter)
        {
            _asyncCommandExecuter = asyncCommandExecuter;
            // Re-raising with this as sender keeps the wrapper's identity for listeners. The event
            // field starts as a no-op, so it is never null when raised here.
            _asyncCommandExecuter.CanExecuteChanged +=
                (_, eventArguments) => { CanExecuteChanged(this, eventArguments); };
        }

        public Action GetAwaiter([NullIsOk] object parameter)
        {
            return _asyncCommandExecuter.GetAwaiter(parameter);
        }

        public bool CanExecute([NullIsOk] object parameter)
        {
            return _asyncCommandExecuter.CanExecute(parameter);
        }

        public void Execute([NullIsOk] object parameter)
        {
            _asyncCommandExecuter.Execute(parameter);
        }

        protected void Execute()
        {
            // Passes null as the parameter, which the public members accept, as their NullIsOk
            // markings show.
            _asyncCommandExecuter.Execute(null);
        }
    }
}
