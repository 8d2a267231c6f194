/*
 * Wraps a ComponentStateViewModel in the Undefined state, used as a placeholder while data is
 * pending. The description is either empty or a given text, and the guard rejects a null text.
 */
using Enterprise.Common;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public class UndefinedComponentStateViewModel
    {
        public UndefinedComponentStateViewModel()
        {
            ComponentStateViewModel = new ComponentStateViewModel(ComponentState.Undefined, string.Empty);
        }

        public UndefinedComponentStateViewModel(string stateDescription)
        {
            AdvancedGuard.CheckValuesNotNull(stateDescription);

            ComponentStateViewModel = new ComponentStateViewModel(ComponentState.Undefined, stateDescription);
        }

        public ComponentStateViewModel ComponentStateViewModel { get; private set; }
    }
}
