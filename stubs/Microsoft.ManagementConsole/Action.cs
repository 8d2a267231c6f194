// Stand-in for the MMC SDK (Microsoft.ManagementConsole): an action of a node's actions pane.
using System.Collections.ObjectModel;

namespace Microsoft.ManagementConsole
{
    public class Action
    {
        public string DisplayName { get; set; }

        public int ImageIndex { get; set; }

        public object Tag { get; set; }
    }

    public class ActionsPaneItemCollection : Collection<Action>
    {
    }
}
