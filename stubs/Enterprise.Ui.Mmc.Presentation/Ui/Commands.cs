// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Commands): delegate commands.
using System;
using System.Windows.Input;

namespace Enterprise.Ui.Mmc.Presentation.Commands
{
    public interface IRaisableCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public class CommandSkeleton : IRaisableCommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public CommandSkeleton(Action execute)
            : this(_ => execute(), _ => true)
        {
        }

        public CommandSkeleton(Action execute, Func<bool> canExecute)
            : this(_ => execute(), _ => canExecute())
        {
        }

        public CommandSkeleton(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute ?? (_ => true);
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged(this, EventArgs.Empty);
        }
    }

    public class CommandSkeleton<T> : CommandSkeleton
    {
        public CommandSkeleton(Action<T> execute)
            : this(execute, _ => true)
        {
        }

        public CommandSkeleton(Action<T> execute, Func<T, bool> canExecute)
            : base(parameter => execute((T)parameter), parameter => canExecute((T)parameter))
        {
        }
    }

    public static class CommandExtensions
    {
        public static void Execute(this ICommand command)
        {
            command.Execute(null);
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation
{
    using System.Windows.Input;

    public static class CheckedCommandExtensions
    {
        public static void ExecuteChecked(this ICommand command)
        {
            if (!command.CanExecute(null))
            {
                throw new System.InvalidOperationException("The command cannot be executed now.");
            }
            command.Execute(null);
        }
    }
}
