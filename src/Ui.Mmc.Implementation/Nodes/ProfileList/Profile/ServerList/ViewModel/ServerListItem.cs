/*
 * Holds one row of a server list: the identity used for filtering and removal, the text shown, and
 * a command that runs the supplied navigate action.
 */
using System;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel
{
    public sealed class ServerListItem
    {
        public ServerListItem(string name, string displayName, Action goToServer)
        {
            AdvancedGuard.CheckValuesNotNull(name, displayName, goToServer);
            Name = name;
            DisplayName = displayName;
            GoToServer = new CommandSkeleton(goToServer);
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public System.Windows.Input.ICommand GoToServer { get; set;  }
    }


}
