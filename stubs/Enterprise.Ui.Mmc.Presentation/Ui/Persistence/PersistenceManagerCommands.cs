// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Persistence): the commands that save a pane's settings, as its Apply button does.
using System.Windows.Input;

namespace Enterprise.Ui.Mmc.Presentation.Persistence
{
    public sealed class PersistenceManagerCommands
    {
        public PersistenceManagerCommands(ICommand saveCommand)
        {
            SaveCommand = saveCommand;
        }

        public ICommand SaveCommand { get; private set; }
    }
}
