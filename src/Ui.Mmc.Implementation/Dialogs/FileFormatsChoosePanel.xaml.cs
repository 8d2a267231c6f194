/*
 * Code-behind for a panel; the constructor just runs InitializeComponent on its markup.
 */
namespace Ui.Mmc.Implementation.Dialogs
{
    public partial class FileFormatsChoosePanel
    {
        public FileFormatsChoosePanel()
        {
            InitializeComponent();
        }
    }
}
