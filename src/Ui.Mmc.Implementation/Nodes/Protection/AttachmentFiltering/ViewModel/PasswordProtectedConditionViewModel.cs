/*
 * A boolean condition with no state of its own. Whether it is selected is read and written solely
 * through the getter and setter it forwards to the base class.
 */
using System;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class PasswordProtectedConditionViewModel : BooleanConditionViewModel
    {
        public PasswordProtectedConditionViewModel(
            string description, 
            string menuName, 
            Action<bool> setter, 
            Func<bool> getter) 
            : base(description, menuName, setter, getter)
        {
        }
    }
}
