/*
 * Code-behind whose constructor only loads the view's XAML through InitializeComponent.
 */
namespace Ui.Mmc.Implementation.Controls.FlagsEditor.View
{
    public partial class FlagsEditorView
    {
        public FlagsEditorView()
        {
            InitializeComponent();
        }
    }
}
