/*
 * Produces a new name given the names already in use.
 */
using System.Collections.Generic;

namespace Ui.Mmc.Implementation.Dialogs {
    public interface IDefaultNameGenerator
    {
        string GetNewName(ICollection<string> existingNames);
    }
}
