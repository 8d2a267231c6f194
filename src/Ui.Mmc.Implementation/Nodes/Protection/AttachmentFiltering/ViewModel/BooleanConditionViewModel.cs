/*
 * Keeps a condition's selected state outside the view model. IsSelected reads through the supplied
 * getter on each access, and Select and Unselect write true or false through the supplied setter,
 * so the owner's setting stays the single source of truth.
 */
using System;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public abstract class BooleanConditionViewModel : ConditionViewModel
    {
        public override bool IsSelected => _getter();

        private readonly Action<bool> _setter;
        private readonly Func<bool> _getter;

        protected BooleanConditionViewModel(string description, string menuName, Action<bool> setter, Func<bool> getter)
            : base(description, menuName)
        {
            _setter = setter;
            _getter = getter;
        }

        public override void Select()
        {
            _setter(true);
        }

        public override void Unselect()
        {
            _setter(false);
        }
    }
}
