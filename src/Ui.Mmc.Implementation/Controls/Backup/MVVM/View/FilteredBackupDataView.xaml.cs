/*
 * WPF user control whose code-behind only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.View
{
    public partial class FilteredBackupDataView : UserControl
    {
        public FilteredBackupDataView()
        {
            // Skipping this call leaves the control without its XAML content.
            InitializeComponent();
        }
    }
}
