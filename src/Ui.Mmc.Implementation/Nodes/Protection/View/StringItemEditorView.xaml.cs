/*
 * Code-behind that only loads the view's XAML markup when constructed.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.View
{
    public partial class StringItemEditorView
    {
        public StringItemEditorView()
        {
            InitializeComponent();
        }
    }
}
