/*
 * Code-behind for a UserControl whose constructor only runs InitializeComponent on its markup.
 */
using System.Windows.Controls;

namespace Ui.Mmc.Implementation.Nodes.Reports.View
{
    public partial class ReportGenerationTaskSettingsView : UserControl
    {
        public ReportGenerationTaskSettingsView()
        {
            InitializeComponent();
        }
    }
}
