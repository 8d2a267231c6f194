/*
 * Code-behind that only loads the control's XAML markup when constructed.
 */
namespace Ui.Mmc.Implementation.Controls.AdObjectsEditableList
{
    public partial class AdObjectsEditableList
    {
        public AdObjectsEditableList()
        {
            InitializeComponent();
        }
    }
}
