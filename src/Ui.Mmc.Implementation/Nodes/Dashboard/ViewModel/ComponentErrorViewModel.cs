/*
 * Immutable pair of header and description for showing a component error; the constructor
 * validates the description but places no check on the header.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public sealed class ComponentErrorViewModel : ViewModelBase
    {
        public ComponentErrorViewModel(string header, string description)
        {
            Guard.CheckFalse(description.IsNullOrWhiteSpace(), "description");
			
			Header = header;
            Description = description;
        }

        public string Header { get; private set; }
        public string Description { get; private set; }
    }  
}
