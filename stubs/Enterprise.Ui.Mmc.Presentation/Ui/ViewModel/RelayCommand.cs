// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a delegate command with a parameter.
using System;
using System.Windows.Input;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public class RelayCommand : ICommand, IDisposable
    {
        public static readonly ICommand EmptyCommand = new RelayCommand(_ => { }, _ => false);

        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, _ => true)
        {
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public RelayCommand(string name, Action<object> execute)
            : this(name, execute, _ => true)
        {
        }

        public RelayCommand(string name, Action<object> execute, Func<object, bool> canExecute)
            : this(execute, canExecute)
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void Dispose()
        {
        }
    }
}
