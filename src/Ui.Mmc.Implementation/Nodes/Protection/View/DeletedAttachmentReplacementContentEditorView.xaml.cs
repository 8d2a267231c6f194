/*
 * Code-behind for the editor view; its constructor only loads the XAML-defined content.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.View
{
    public partial class DeletedAttachmentReplacementContentEditorView
    {
        public DeletedAttachmentReplacementContentEditorView()
        {
            InitializeComponent();
        }
    }
}
