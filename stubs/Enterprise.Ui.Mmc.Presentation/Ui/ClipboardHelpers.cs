// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Helpers): putting text on the clipboard.
namespace Enterprise.Ui.Mmc.Presentation.Helpers
{
    public static class ClipboardHelpers
    {
        public static void SetTextReliably(string text)
        {
            System.Windows.Forms.Clipboard.SetText(text ?? string.Empty);
        }
    }
}
