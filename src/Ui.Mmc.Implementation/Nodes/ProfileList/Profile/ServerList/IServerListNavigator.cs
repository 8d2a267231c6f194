/*
 * Looks up the console scope node of a server by its identity, in try-pattern style.
 */
using Microsoft.ManagementConsole;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList
{
    public interface IServerListNavigator
    {
        bool TryFindServerNode(string serverIdentity, out ScopeNode node);
    }
}
