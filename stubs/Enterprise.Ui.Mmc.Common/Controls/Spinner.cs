// Stand-in for the maker's WPF helpers (Enterprise.Ui.Mmc.Common.Controls): the busy spinner control, drawn by its template.
using System.Windows.Controls;

namespace Enterprise.Ui.Mmc.Common.Controls
{
    public class Spinner : Control
    {
    }
}
