/*
 * Finds console scope nodes for profiles by name, and for servers through the inherited lookup.
 */
using Microsoft.ManagementConsole;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList;

namespace Ui.Mmc.Implementation.Nodes.ProfileList {
    public interface IProfileListNavigator : IServerListNavigator
    {
        bool TryFindProfileNode(string profileName, out ScopeNode node);
    }
}
