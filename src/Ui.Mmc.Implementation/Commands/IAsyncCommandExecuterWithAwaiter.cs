/*
 * Extends the async command with GetAwaiter, which returns an Action for the given parameter.
 */
using System;

using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;

namespace Ui.Mmc.Implementation.Commands {
    public interface IAsyncCommandExecuterWithAwaiter : IAsyncCommandExecuter
    {
        Action GetAwaiter(object parameter = null);
    }
}
