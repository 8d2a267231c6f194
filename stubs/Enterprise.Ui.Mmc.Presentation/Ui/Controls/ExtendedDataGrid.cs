// Stand-in for the maker's ExtendedDataGrid (Enterprise.Ui.Mmc.Presentation.Controls): the WPF data grid the views use.
using System.Windows.Controls;

namespace Enterprise.Ui.Mmc.Presentation.Controls
{
    public class ExtendedDataGrid : DataGrid
    {
    }
}
