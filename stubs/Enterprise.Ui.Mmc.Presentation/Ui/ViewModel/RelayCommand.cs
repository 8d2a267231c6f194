// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a command over delegates taking the command parameter.
using System;
using System.Windows.Input;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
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
    }
}
