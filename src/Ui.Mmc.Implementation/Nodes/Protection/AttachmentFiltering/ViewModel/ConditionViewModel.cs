/*
 * Base class for attachment-filtering conditions. Description and MenuName are fixed at
 * construction, subclasses supply IsSelected, and Select and Unselect do nothing unless
 * overridden.
 */
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public abstract class ConditionViewModel : ViewModelBase
    {
        public string Description { get; }
        public string MenuName { get; }
        public abstract bool IsSelected { get; }

        protected ConditionViewModel(string description, string menuName)
        {
            Description = description;
            MenuName = menuName;
        }

        public virtual void Select()
        {
        }

        public virtual void Unselect()
        {
        }
    }
}
