/*
 * Lets the user choose recognized file formats, held as a list of numeric codes.
 */
using System.Collections.Generic;

namespace Ui.Mmc.Implementation.Dialogs {
    public interface IFileFormatsChooseDialog
    {
        void ChooseRecognizedFormats(IList<uint> chosenFormats);
    }
}
