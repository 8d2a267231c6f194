/*
 * State of a component, with Undefined first so that it is the default value.
 */
using Enterprise.Common;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public enum ComponentState
    {
        Undefined,
        
        Running,
        
        WorksWithErrors,
        
        Disabled,
        
        Warning
    }
}
