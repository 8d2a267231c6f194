/*
 * Code-behind for a resource dictionary; construction loads its XAML-defined resources.
 */
using System.Windows;

namespace Ui.Mmc.Implementation
{
    public partial class PaneTemplates : ResourceDictionary
    {
        public PaneTemplates()
        {
            InitializeComponent();
        }
    }
}
