/*
 * A view model that exposes a display title.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public interface ITitleableViewModel
    {
        string Title { get; }
    }
}
