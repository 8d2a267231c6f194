// Stand-in for the MMC SDK (Microsoft.ManagementConsole): a node of the scope tree with its actions.
using System.Collections.ObjectModel;

namespace Microsoft.ManagementConsole
{
    public class ScopeNode
    {
        public ScopeNode()
        {
            Children = new ScopeNodeCollection(this);
            ActionsPaneItems = new ActionsPaneItemCollection();
        }

        public string DisplayName { get; set; }

        public int ImageIndex { get; set; }

        public int SelectedImageIndex { get; set; }

        public object Tag { get; set; }

        public SnapIn SnapIn { get; private set; }

        public ScopeNodeCollection Children { get; private set; }

        public ActionsPaneItemCollection ActionsPaneItems { get; private set; }

        internal void Attach(SnapIn snapIn)
        {
            SnapIn = snapIn;
            foreach (var child in Children)
            {
                child.Attach(snapIn);
            }
        }

        protected internal virtual void OnShow()
        {
        }

        protected internal virtual void OnHide()
        {
        }

        protected internal virtual void OnRefresh()
        {
        }

        public void Refresh()
        {
            OnRefresh();
        }
    }

    public class ScopeNodeCollection : Collection<ScopeNode>
    {
        private readonly ScopeNode _owner;

        internal ScopeNodeCollection(ScopeNode owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, ScopeNode item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner.SnapIn);
        }

        protected override void SetItem(int index, ScopeNode item)
        {
            base.SetItem(index, item);
            item.Attach(_owner.SnapIn);
        }
    }
}
