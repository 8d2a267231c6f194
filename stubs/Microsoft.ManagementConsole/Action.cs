// Stand-in for the MMC SDK (Microsoft.ManagementConsole): an action of a node's actions pane.
using System.Collections.ObjectModel;

namespace Microsoft.ManagementConsole
{
    public class Action
    {
        public Action()
        {
            Enabled = true;
        }

        public Action(string displayName, string description, int imageIndex, object tag) : this()
        {
            DisplayName = displayName;
            Description = description;
            ImageIndex = imageIndex;
            Tag = tag;
        }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public int ImageIndex { get; set; }

        public object Tag { get; set; }

        public bool Enabled { get; set; }

        internal ScopeNode Owner { get; set; }

        public void Trigger()
        {
            if (Enabled && Owner != null)
            {
                Owner.OnAction(this);
            }
        }
    }

    public class ActionsPaneItemCollection : Collection<Action>
    {
        private readonly ScopeNode _owner;

        internal ActionsPaneItemCollection(ScopeNode owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Action item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
        }
    }
}
