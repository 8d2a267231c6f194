/*
 * Code-behind for a UserControl; the constructor only calls InitializeComponent to load its XAML.
 */
using System.Windows.Controls;

namespace Ui.Mmc.Implementation.Nodes.Reports.View
{
    public partial class ReportGeneratingPropertiesView : UserControl
    {
        public ReportGeneratingPropertiesView()
        {
            InitializeComponent();
        }
    }
}
