/*
 * Builds a result-pane navigation manager bound to a given console control host.
 */
using Enterprise.Ui.Mmc;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public interface IResultPaneNavigationManagerFactory
    {
        IResultPaneNavigationManager Create(IMmcControlHost mmcControlHost);
    }
}
