/*
 * Lets the user edit a list of file name patterns.
 */
using System.Collections.Generic;

namespace Ui.Mmc.Implementation.Dialogs {
    public interface IFileMasksEditor
    {
        void Edit(IList<string> namePatterns);
    }
}
